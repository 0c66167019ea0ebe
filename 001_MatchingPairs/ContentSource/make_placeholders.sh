#!/usr/bin/env bash
# Makes the plain placeholder content the game loads and builds it into ../Content as .xnb files.
# Needs: ImageMagick (convert), ffmpeg (and ffmpeg, ffprobe on PATH as mgcb-ffmpeg, mgcb-ffprobe), fonts-dejavu-core, libfreeimage-dev, and the dotnet tool
# dotnet-mgcb 3.8.3 (MGCB: its path). The built files are committed, so a build needs none of this.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
out="$here/../Content"
src=$(mktemp -d)
MGCB=${MGCB:-mgcb}
cd "$src"

plain() { mkdir -p "$(dirname "$1")"; convert -size "$2" "xc:$3" "PNG32:$1.png"; }
frame() { mkdir -p "$(dirname "$1")"; local w=${2%x*} h=${2#*x};
  convert -size "$2" xc:none -fill none -stroke "$3" -strokewidth 8 -draw "rectangle 4,4 $((w-5)),$((h-5))" "PNG32:$1.png"; }
band() { mkdir -p "$(dirname "$1")"; local w=${2%x*};
  convert -size "$2" xc:none -fill "$3" -draw "rectangle 0,$4 $w,$5" "PNG32:$1.png"; }
tone() { mkdir -p "$(dirname "$1")"; ffmpeg -loglevel error -y -f lavfi -i "sine=frequency=$2:duration=$3" -ar 44100 -ac 2 "$1.$4"; }

big=1500x950
for i in $(seq 0 49); do
  plain "Sprites/Cards/$i" 100x140 "hsl($((i * 360 / 50)),$((50 + (i % 2) * 40))%,$((35 + (i % 3) * 15))%)"
  plain "Sprites/GalleryImages/$i" 600x800 "hsl($((i * 360 / 50)),$((50 + (i % 2) * 40))%,$((35 + (i % 3) * 15))%)"
done
plain "Sprites/Cards/Blank Card" 100x140 white
plain "Sprites/Cards/Card Back" 100x140 navy
plain "Sprites/Cards/boo" 100x140 purple
frame "Sprites/Cards/Selector" 110x150 yellow
frame "Sprites/Cards/cursor" 110x150 orange
plain "Sprites/GalleryImages/CardBack" 600x800 midnightblue
for i in 0 1 2 3 4; do plain "Sprites/Backgrounds/$i" $big "hsl($((i * 70)),40%,25%)"; done
plain "Sprites/Backgrounds/menuBackground" $big "#203050"
plain "Sprites/Backgrounds/Matching Pair Menu Art" 1280x720 "#302050"
plain BlackScreen $big black
band Credits $big white 800 830
for i in 0 1 2 3; do plain "How to screens/$i" 1280x720 "hsl($((i * 90 + 30)),35%,30%)"; done
plain "How to screens/MatchingPairMenuColorLayer" 1000x640 "#402030"
frame "Menu/menuOutline" 1480x820 white
band "Menu/MainMenu/MatchingPairMenu" 1280x720 goldenrod 40 70
band "Menu/MainMenu/MatchingPairLight" 1280x720 "rgba(255,255,200,0.5)" 80 90
for i in 0 1 2 3; do plain "Menu/MainMenu/$i" 300x100 "hsl($((i * 90)),60%,45%)"; done
for m in sp sps mp mps; do plain "Menu/GameModeMenu/${m}1" 300x100 teal; plain "Menu/GameModeMenu/${m}2" 300x100 darkslategray; done
band "Menu/GameOverLogo" 1280x720 crimson 20 60
plain "Menu/PurchaseScreen" 1280x720 "#204030"
plain "Menu/ElraRenLogo" 400x200 firebrick
plain PoweredByTheMetaEngine 400x200 white
plain "Sprites/Sid" 400x400 darkgreen
for b in A B X Y Back Start LeftTrigger RightTrigger; do plain "Sprites/ControllerImages/$b" 64x64 gray; done
plain "Sprites/ControllerImages/A" 64x64 green
plain "Sprites/ControllerImages/B" 64x64 red
plain "Sprites/VolumeCard" 16x40 white
plain "Sprites/VolumeGui" 300x100 "#333333"
frame "Sprites/CurrentPlayer" 150x150 white

for f in click:880:0.1 matched:660:0.3 "no match":220:0.3 shuffle:440:0.3 select:550:0.1 "unlocked card":990:0.5 MPmenu:330:4 MPMetaIntro:392:4; do
  IFS=: read -r name freq len <<< "$f"; tone "Waves/$name" "$freq" "$len" wav
done
tone "Waves/matching music" 294 6 ogg

font() { cat > "$1.spritefont" <<XML
<?xml version="1.0" encoding="utf-8"?>
<XnaContent xmlns:Graphics="Microsoft.Xna.Framework.Content.Pipeline.Graphics">
  <Asset Type="Graphics:FontDescription">
    <FontName>DejaVuSans.ttf</FontName><Size>$2</Size><Spacing>0</Spacing><UseKerning>true</UseKerning>
    <Style>Regular</Style><DefaultCharacter>?</DefaultCharacter>
    <CharacterRegions><CharacterRegion><Start>&#32;</Start><End>&#126;</End></CharacterRegion></CharacterRegions>
  </Asset>
</XnaContent>
XML
}
cp /usr/share/fonts/truetype/dejavu/DejaVuSans.ttf .
font FontLarge 26; font FontMedium 15; font GameMode 15

{
  echo "/outputDir:$out"; echo "/intermediateDir:$src/obj"; echo "/platform:DesktopGL"; echo "/compress:True"
  find . -name '*.png' | sort | while read -r f; do echo "/importer:TextureImporter"; echo "/processor:TextureProcessor"; echo "/build:${f#./}"; done
  find . -name '*.spritefont' | while read -r f; do echo "/importer:FontDescriptionImporter"; echo "/processor:FontDescriptionProcessor"; echo "/build:${f#./}"; done
  find . -name '*.wav' | while read -r f; do echo "/importer:WavImporter"; echo "/processor:SoundEffectProcessor"; echo "/build:${f#./}"; done
  echo "/importer:OggImporter"; echo "/processor:SongProcessor"; echo "/build:Waves/matching music.ogg"
} > content.mgcb
"$MGCB" /@:content.mgcb

# "mp video": the intro video stand-in, 4 seconds long, read by VideoStandInReader (stubs/Video.cs).
python3 - "$out/mp video.xnb" <<'PY'
import struct, sys
def s7(n):
    b = b''
    while n >= 0x80: b += bytes([n & 0x7f | 0x80]); n >>= 7
    return b + bytes([n])
reader = b'Microsoft.Xna.Framework.Media.VideoStandInReader, MatchingPairs'
body = s7(1) + s7(len(reader)) + reader + struct.pack('<i', 0) + s7(0) + s7(1) + struct.pack('<i', 4000)
open(sys.argv[1], 'wb').write(b'XNBd\x05\x00' + struct.pack('<I', 10 + len(body)) + body)
PY
rm -rf "$src"
