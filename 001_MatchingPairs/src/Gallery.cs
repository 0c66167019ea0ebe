/*
 * Runs a gallery screen that shows one large artwork at a time, with up to three neighbouring
 * cards on each side, and covers any card whose index is not in
 * MatchingPairsSaveGame.Instance.UnlockedCards. Load must run once before anything else: it builds
 * every sprite array from ContentLoader textures and fills the per-card text table. Each frame,
 * Update reads ControllerManager input to move selectedItem, toggle the bio overlay or leave
 * through StateManager.NextState. It then places sprites around the selection and refreshes the
 * artist credit strings. Draw renders from that same static state, back to front. Reset puts the
 * selection and overlay back to their starting values, and GetCharacterNameFor gives other code
 * the first line of a card's text.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Storage = Microsoft.Xna.Framework.Storage;
using MetaEngine;
using MetaEngine.Graphics;
using System.Xml.Serialization;
using Matching_Pairs.GameModes.Persistence;

namespace Matching_Pairs
{
    /// <summary>
    /// All state is static, so the screen keeps its selection and overlay flag between visits
    /// unless Reset is called.
    /// </summary>
    public static class Gallery
    {
        /// <summary>
        /// Fixes the length of every per-card array built in Load and the upper bound for
        /// selectedItem (0 to 49); the text table fills exactly 50 slots.
        /// </summary>
        private static int noOfItems = 50;
        /// <summary>
        /// Zero-based index of the card shown large; Update keeps it within 0 to noOfItems - 1, and
        /// Draw indexes gallerySprites and characterInfo with it directly.
        /// </summary>
        public static int selectedItem = 0;
        /// <summary>
        /// Vertical step between the three side cards in each column, giving y = 0, 250 and 500.
        /// </summary>
        private static int spacing = 250;
        /// <summary>
        /// X coordinate of the column that holds the three cards before the selection.
        /// </summary>
        private static int leftMargin = 100;
        /// <summary>
        /// X coordinate of the column that holds the three cards after the selection.
        /// </summary>
        private static int rightMargin = 1000;
        /// <summary>
        /// Applied to the large gallery art of the selected card and to the translucent cover drawn
        /// over it when that card is locked.
        /// </summary>
        private static Vector2 selectedItemScale = new Vector2(.9f, .9f);
        /// <summary>
        /// Applied to every side card and to each card back, so a back lines up with the card it
        /// hides.
        /// </summary>
        private static Vector2 nonSelectedItemScale = new Vector2(1.5f, 1.5f);
        /// <summary>
        /// Top-left spot shared by the selected gallery art and the locked cover, so the cover sits
        /// exactly over the art.
        /// </summary>
        private static Vector2 selectedItemPosition = new Vector2(380, 0);
        /// <summary>
        /// Toggled by the A button; while true, Draw dims the screen and shows either the bio text
        /// or a locked message.
        /// </summary>
        private static bool showBio = false;
        /// <summary>
        /// Credit text drawn under the bio; the first Update replaces this placeholder through
        /// UpdateDrawnColoredBy.
        /// </summary>
        private static string drawnBy = "Not Set";
        /// <summary>
        /// Second credit line. Its paired flag below starts true, so the first Update with a
        /// selection outside its range still rewrites this placeholder.
        /// </summary>
        private static string coloredBy = "Not Set";
        /// <summary>
        /// Records which of the two credits drawnBy currently holds, so the string is only
        /// reassigned when the selection crosses into or out of the range tested in
        /// UpdateDrawnColoredBy.
        /// </summary>
        private static bool drawnByDave = false;
        /// <summary>
        /// Same role as the flag above, for coloredBy. Starting true rather than false is what
        /// makes the first Update at index 0 replace "Not Set".
        /// </summary>
        private static bool coloredByDave = true;

        /// <summary>
        /// One multi-line string per card, indexed like the sprite arrays. Draw prints an entry
        /// whole when its card is unlocked, and GetCharacterNameFor reads its first line.
        /// </summary>
        private static string[] characterInfo;

        /// <summary>
        /// Returns the trimmed text before the first newline of a card's entry, so an entry
        /// beginning "Name \nSeries" yields "Name". Load must have run first, because characterInfo
        /// is null until then.
        /// </summary>
        public static string GetCharacterNameFor(int index)
        {
            // Indices at or past the table length (50 or more) get a fixed placeholder instead of
            // an out-of-range access.
            if (index >= characterInfo.Length)
                return "NOT ENTERED";
            string info = characterInfo[index];
            // Every entry in the table has a newline after its title, and the substring below
            // depends on that.
            int end = info.IndexOf('\n');
            // Trim removes the space left before the newline in most entries.
            return info.Substring(0, end).Trim();
        }

        /// <summary>
        /// Public so other code can draw with the same medium font once Load has loaded it.
        /// </summary>
        public static SpriteFont fontMedium;
        /// <summary>
        /// Seconds a direction has been held since the last held-repeat step; Update zeroes it on
        /// each step and whenever no direction is held.
        /// </summary>
        private static double cycleTimer = 0;
        /// <summary>
        /// Background sprites, one per ContentLoader background texture; only the one at
        /// backgroundNumber is drawn.
        /// </summary>
        private static Sprite[] backgrounds;
        private static Random rand;
        /// <summary>
        /// Chosen once per Load in the range 0 to 4, so ContentLoader.noOfBackgrounds must be at
        /// least five for Draw's index to be valid.
        /// </summary>
        private static int backgroundNumber;
        /// <summary>
        /// Half-transparent full-screen sprite drawn under the bio text so the cards behind it are
        /// dimmed.
        /// </summary>
        private static Sprite blackScreen;
        private static Sprite abuttonSprite;
        private static Sprite bButtonSprite;
        /// <summary>
        /// A blank back for each card, drawn over the side cards that are still locked.
        /// </summary>
        private static Sprite[] cardBacks;
        /// <summary>
        /// Cover drawn over the large selected art when the selected card is locked.
        /// </summary>
        private static Sprite largeBack;
        /// <summary>
        /// Holds the one-based number of the card Draw is currently looping over; it is used for
        /// the "Locked" labels.
        /// </summary>
        private static int cardNo;
        private static Sprite bButton;

        #region Update And Draw Logic
        /// <summary>
        /// Must run before Update, Draw or GetCharacterNameFor, since it allocates every array they
        /// index. ContentLoader's card, gallery and background texture arrays must already hold at
        /// least as many entries as the loops below read.
        /// </summary>
        public static void Load(ContentManager Content, Game game, string filePath)
        {

            // Each call replaces the arrays, so calling Load again discards earlier sprites and
            // builds fresh ones.
            gallerySprites = new Sprite[noOfItems];
            cardSprites = new Sprite[noOfItems];
            backgrounds = new Sprite[ContentLoader.noOfBackgrounds];
            cardBacks = new Sprite[noOfItems];
            characterInfo = new string[noOfItems];

            fontMedium = Content.Load<SpriteFont>("FontMedium");
            blackScreen = new Sprite(Content.Load<Texture2D>("BlackScreen"), new Vector2(-200, -200));
            // Half alpha lets the cards show faintly through the bio overlay.
            blackScreen.Tint = ColorHelper.HalfAlpha;
            // Takes ContentLoader.largeCardBack and sets its scale, position and tint here; Update
            // never moves it, so these settings hold for every frame.
            largeBack = ContentLoader.largeCardBack; // blank card back
            largeBack.Scale = selectedItemScale;
            largeBack.SetPosition = selectedItemPosition;
            // Ninety-percent alpha lets a trace of the locked art show through the cover.
            largeBack.Tint = ColorHelper.NinetyAlpha;
            bButton = ContentLoader.bButton;

            // Builds the three per-card sprites at the origin; Update gives the side cards their
            // real positions.
            for (int i = 0; i < noOfItems; i++)
            {
                cardSprites[i] = new Sprite(ContentLoader.cardTextures[i], Vector2.Zero);
                gallerySprites[i] = new Sprite(ContentLoader.galleryItemTextures[i], Vector2.Zero);
                cardBacks[i] = new Sprite(ContentLoader.cardBack, Vector2.Zero); // blank card back
                // Matches the scale Update gives the side cards, so each back covers its card
                // exactly.
                cardBacks[i].Scale = nonSelectedItemScale; // blank card back
            }

            for (int i = 0; i < ContentLoader.noOfBackgrounds; i++)
            {
                // Offset and scaled by 1.5 so the background overfills the screen edges.
                backgrounds[i] = new Sprite(ContentLoader.backgroundTextures[i], new Vector2(-100, -100));
                backgrounds[i].Scale = new Vector2(1.5f, 1.5f);
            }

            // Seeded from the clock so each Load is likely to pick a different background.
            rand = new Random((int)DateTime.Now.Ticks);
            // The upper bound of Next is exclusive, so the result is 0 to 4.
            backgroundNumber = rand.Next(0, 5);

            abuttonSprite = ContentLoader.aButton;
            abuttonSprite.Scale = Vector2.One;
            // The A prompt stays at this spot; Draw puts its "Info" label just below it.
            abuttonSprite.SetPosition = new Vector2(900, 610);
            bButtonSprite = ContentLoader.bButton;
            // Its position is set again at the start of every Update rather than here.
            bButtonSprite.Scale = Vector2.One;
                        
            // Each entry is drawn as a whole, so its embedded newlines are the on-screen line
            // breaks, and the text before the first newline is what GetCharacterNameFor returns.
            characterInfo[0] = "Alpha-Pyramid \n" +
                   "Series: Project Allure \n" +
                   "Status: Villain \n" +
                   "Likes: Sand, Fuel, and Ancient Egypt \n" +
                   "Bio: Piloted by the bounty hunter Tomul Lee, Alpha-Pyramid is a giant android \n" +
                   "fused to the top of a pyramid styled spacecraft. His current prime directive\n" +
                   "is to capture the experimental  star jet, The Allure. His main weapons \n" +
                   "are the explosive Strata Balls he launches from his gigantic hands.";
            characterInfo[1] = "Alley Heart \n" +
                   "Series: Car Crash Heroes \n" +
                   "Status: Hero \n" +
                   "Likes: Donuts, Alcohol, and Sports Cars \n" + 
                   "Bio: Daughter of Beat Citys most talented deadbeat, Alley Heart grew up an  \n" +
                   "impoverished Tom Boy with a degree in street smarts and thievery. When  \n" +
                   "the Genus Plague ravaged Beat City, she was one of the few infected that  \n" + 
                   "gained metahuman abilities, in the form of wind manipulation, as opposed  \n" +
                   "to becoming deathly ill. The now seventeen year-old Alley is out to cure  \n" +
                   "her pop, and to make a quick buck. Who says crime doesnt pay?";
            characterInfo[2] = "Flux Capacitor \n" +
                   "Series: Blitz Trigger \n" +
                   "Status: Villain \n" +
                   "Likes: Death, Pillows, and Pie \n" +
                   "Bio: Flux is the rabbit, bear, cat hybrid that represents the country of Japan  \n" +
                   "and hails from the dwarf planet Pluto. Each combatant from each planet is  \n" + 
                   "endowed with powerful super human abilities. In Fluxs case there is a  \n" + 
                   "measure of uncertainty as to how she got her signature look, though records  \n" + 
                   "list that at one time she was human. What is very clear is that Flux is  \n" + 
                   "possibly one of the most dangerous Trigger combatants out there, if only for  \n" + 
                   "her random and highly unorthodox fighting style, as well as her  \n" + 
                   "questionable sanity. The offspring concealed in the large egg resting upon her  \n" + 
                   "head is every bit as dangerous as she is!";
            characterInfo[3] = "Jack Knife \n" +
                   "Series: Car Crash Heroes \n" +
                   "Status: Hero \n" + 
                   "Likes: Books, Fire, and Girls \n" +
                   "Bio: Jack is a sophisticated nineteen year-old playboy with an affinity for  \n" +
                   "literature. He prides himself on his world-renowned book collection, which  \n" +
                   "supposedly houses every literary masterpiece ever created. Jack was one  \n" +
                   "of the few citizens given amazing metahuman abilities from the outbreak  \n" +
                   "of the Genus Plague. He seeks to save Beat Citys infected female  \n" +
                   "populace with his inferno attacks.";
            characterInfo[4] = "Leo Marz \n" +
                   "Series: Blitz Trigger \n" +
                   "Status: Hero? \n" +
                   "Likes: Beef But Never Pork, Patriots, and Weight Lifting \n" +
                   "Bio: Leo Marz represents a short-lived militia group named F.A.R.C.E that, \n" + 
                   "through bribes and black market dealings, successfully got a hold of the  \n" + 
                   "Trigger serum and became one of the competitors to launch an infant in to  \n" + 
                   "space. Feeding on their specific planet for strength, each child sent  \n" + 
                   "(known as Triggers), grew into adulthood and hatched from their planet  \n" + 
                   "incubators through the use of the serum. Even though F.A.R.C.E  \n" + 
                   "disbanded a mere two years after launching the baby that would grow up to  \n" + 
                   "be Leo off to the planet Mars, Leo fights staunchly for F.A.R.C.Es  \n" + 
                   "beliefs. His cause is noble, but the goals of F.A.R.C.E are certainly less than  \n" + 
                   "reputable.";
            characterInfo[5] = "Vin \n" +
                    "Series: Car Crash Heroes \n" +
                    "Status: Hero \n" +
                    "Likes: Training, Meditation, and Beef Rolls \n" + 
                    "Bio: A ten year-old boy well versed in a family inherited fighting style  \n" +
                    "known as Dusk Walking. Vin was infected with the Genus Plague, yet  \n" +
                    "instead of being weakened, was given shadow manipulation abilities. This, \n" + 
                    "combined with his pre-existing combat skills, make him the worlds most  \n" + 
                    "powerful ninja. His staunch views on justice force him to help the citizens  \n" + 
                    "of Beat City.";
            characterInfo[6] = "Ace Driver \n" +
                    "Series: Car Crash Heroes \n" +
                    "Status: Hero \n" +
                    "Likes: Sports, Exercise, and Competition \n" +
                    "Bio: The sixteen year-old Ace leads up the rag tag bunch of fighters that  \n" + 
                    "nick named themselves, The Car Crash Heroes. Each of them are out to cure  \n" + 
                    "the Genus Plague for one reason or another, but only Ace has a personal  \n" +
                    "vendetta against the one that released it in the first place... Beat Citys  \n" + 
                    "own Mayor Dwight. The mayor is Ace Drives estranged father, and the  \n" + 
                    "man responsible for the horrible conditions now present. Thankfully, Ace  \n" + 
                    "has his friends to back him up, and his All Star metahuman fighting ability  \n" + 
                    "to endow him with super human strength. Its time to take back the town. "; 
            characterInfo[7] = "Aria \n" +
                    "Series: Rebound \n" +
                    "Status: Hero \n" +
                    "Likes: Cacti, Antique Shops, and Neon Colors \n" + 
                    "Bio: A desert princess with too much time and money on her hands, Aria  \n" +
                    "decides to aid Blain in saving their planet NeoPlus from an invader from  \n" +
                    "space. The Dark Menace they battle, fights with brightly colored ball  \n" +
                    "projectiles that it fires at the inhabitants of NeoPlus from its large spacecraft. \n" +
                    "Aria saved her very clumsy paddle and sidekick Guru, when she got  \n" + 
                    "herself stuck in the thorns of a large cactus. ";
            characterInfo[8] = "Guru \n" +
                    "Series: Rebound \n" +
                    "Status: Helper/Hero \n" +
                    "Likes: Ice Cream, Breakfast, and Action Movies \n" + 
                    "Bio: Guru always finds herself landing in trouble. Though if she hadnt  \n" + 
                    "gotten caught up in cactus valley, shed have never met her owner Aria. \n" + 
                    "Now the two fight off Clandestines forces in an effort to save their planet  \n" +
                    "NeoPlus (though shes still fairly clumsy).";
            characterInfo[9] = "Big Ben \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: Lumberjacking, Clock Watching, and Completed Missions \n" +
                    "Bio: The TerraClean and AquaClean earth waste disposal facilities seemed  \n" +
                    "advantageous in everyway. They were completely automated units, run by  \n" +
                    "industriously perfect robots, and managed by slothfully imperfect man. \n" +
                    "This situation worked out fine for everyone, until the workers decided to go  \n" + 
                    "under new management... namely themselves! Now special agent Cole  \n" + 
                    "Gamble has to tangle with the likes of robotic horrors that the world has  \n" +
                    "never seen before, in the confines of the TerraClean facility. The clock  \n" + 
                    "faced robo guardian Big Ben, just happens to be one of those horrors out to  \n" + 
                    "purge earth of mankinds infection, and it seems hes starting with Cole! ";
            characterInfo[10] = "Blain \n" +
                    "Series: Rebound \n" +
                    "Status: Hero \n" +
                    "Likes: Meat, Dessert, and Toys \n" + 
                    "Bio: In the world of Rebound, the planet NeoPlus is threatened by a terrible  \n" +
                    "invader from space. Blain fights off this Dark Menace that threatens his  \n" +
                    "world by returning the projectiles it throws at him with the aid of his  \n" +
                    "trusty paddle and pet, Dingo.";
            characterInfo[11] = "Little Bot \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: Cowering In Terror, Traveling In Large Numbers, Fighting Cole \n" + 
                    "Bio: The smallest and ironically main guardian of the TerraClean disposal  \n" +
                    "facility, is the XQ3 RR Series: Little Bot Unit. The Little Bots are thick  \n" +
                    "as flies in this place and love to give no end of trouble to our hero Cole. \n" +
                    "Fortunately, they are easy to disband and are armed only with a standard  \n" +
                    "issue pop gun. ";
            characterInfo[12] = "Caterpillar Princess \n" +
                    "Series: Matching Pair \n" +
                    "Likes: Sweets, Friends, and Being Royalty \n" + 
                    "Bio: The kind and somewhat, unintelligent princess of the Caterpillars is not  \n" +
                    "what youd call, the sharpest knife in the drawer. This however, is ok, \n" +
                    "because her Caterpillar followers are loyal to the end. Though, that might  \n" +
                    "have something to do with their noticeable lack of intelligence as well";
            characterInfo[13] = "Saw Toothed Cecil \n" +
                    "Series: Infection \n" +
                    "Likes: Swamps, Oil, and Grunting \n" + 
                    "Bio: What Cecil lacks in intelligence, he makes up for in heads. Seriously, \n" +
                    "this mutateous bio robotic guardian has four heads, and no brains. Though  \n" + 
                    "that wont stop him from blasting to kingdom come any trespasser that  \n" + 
                    "meddles in TerraCleans plan to wipe out humans from off of the planet  \n" + 
                    "earth. Whoever said four heads are better than one, obviously never met Saw  \n" + 
                    "Toothed Cecil.";
            characterInfo[14] = "Mirth \n" +
                    "Series: Rebound \n" +
                    "Status: Helper/Villain \n" +
                    "Likes: Mischief, Deceit, and Warmth \n" +
                    "Bio: Mirth is the angry little paddle created by Clandestine to protect him  \n" +
                    "while on NeoPlus. Mirth was deemed as a needed safety measure when  \n" + 
                    "Clandestine noticed his own ship firing projectiles at him too. Though of  \n" + 
                    "ourse when Mirth rebounds back projectiles, Clandestine makes sure he  \n" +
                    "aims away from the Zaxus.";
            characterInfo[15] = "Variant Clair 1 \n" +
                    "Series: Blitz Trigger \n" +
                    "Status: Villain \n" +
                    "Likes: Teddy Bears, Juggling, and Pep Rallies \n" + 
                    "Bio: Girls just want to have fun. Though unfortunately for passerbys Clair  \n" +
                    "Volts idea of fun involves mischief and destruction. Incubating within  \n" +
                    "the core of the planet Saturn has been known to have that effect on a person. \n" + 
                    "How could such innocent eyes be so much trouble?";
            characterInfo[16] = "Clandestine (The Dark Menace) \n" +
                    "Series: Rebound \n" +
                    "Status: Villain \n" +
                    "Likes: Mecha, Conquering, and The Cold \n" + 
                    "Bio: Clandestine is a wandering planet conqueror that pilots the large ship  \n" +
                    "Zaxus. His true appearance has never been seen, but hes most definitely  \n" +
                    "a champion Rebounder, and is rumored to be quite skilled in hand to hand  \n" +
                    "combat.";
            characterInfo[17] = "Plasmas \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: Oozing, Hovering, and Hissing \n" + 
                    "Bio: The hovering gaseous bio robot known as plasmas, paces the halls of  \n" +
                    "the TerraClean facility as a soldier class robot (not to be confused with its  \n" + 
                    "more powerful big brother the guardian class robot). These green no- \n" +  
                    "goodniks are one of the mass produced bots skulking around TerraCleans  \n" + 
                    "dimly lit hall ways, and are just one more reason why Cole Gamble better  \n" + 
                    "watch his back.";
            characterInfo[18] = "Clankshaft \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: His Job, Dark Places, and Other Clankshafts \n" + 
                    "Bio: The soldier class ZW7 XX Series: Clankshaft Unit is a mass produced  \n" +
                    "bot bent on Cole Gambles destruction. He stalks the halls of the  \n" + 
                    "TerraClean facility in search of human life to extinguish (namely Cole). \n" +
                    "Thankfully, the Clankshafts are easily defeated, and pose a comparatively  \n" +
                    "small threat. Though they can be a real pain in groups, so caution is  \n" +
                    "necessary. ";
            characterInfo[19] = "Moon Face \n" +
                    "Series: Car Crash Heroes \n" +
                    "Status: Villain \n" +
                    "Likes: Guns, Hearts, and Fashion \n" + 
                    "Bio: Beat Citys Mayor Dwight has over run the whole town with disease  \n" +
                    "and panic. When he let loose an experimental bio virus called the Genus  \n" + 
                    "Plague upon the towns inhabitants, the government quarantined it in a giant  \n" +   
                    "dome... completely cut off from society. One of Mayor Dwights top  \n" +   
                    "men, the drugged up super soldier Moon Face, can conjure up exploding  \n" +   
                    "holographic hearts, as well as stomp a person down with his in human  \n" +   
                    "strength. You cant trust a man thats always smiling.";
            characterInfo[20] = "Stitches The Bear \n" +
                    "Series: Rebound \n" +
                    "Status: Villain \n" +
                    "Likes: Fright, Blankets, and Dust \n" + 
                    "Bio: A creepy stuffed bear that may or may not be alive. The origins of  \n" +
                    "Stitches are a bit of a mystery, but some say it comes from another  \n" +
                    "dimension, where it once belonged to a demented little girl named Clair...";
            characterInfo[21] = "Winston Vice \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: Experimentation, Hair Gel, and Insects \n" + 
                    "Bio: Winston Vice is a hybrid gone wrong. The original owner of the  \n" +
                    "TerraClean facility, fused his head to that of a robots, in order to avoid  \n" +
                    "being killed in the factory wide machine uprising that prevailed. In an odd  \n" +
                    "mixture of loyalty and efficiency, the TerraClean head bots made the  \n" + 
                    "new and improved Winston, a guardian class robot in charge of  \n" + 
                    "eliminating Cole Gamble, the only human trapped within the confines of the  \n" + 
                    "facility. Winstons fascination with insects, caused him to model his  \n" +  
                    "mechanical body after that of the Red Ant, and he is now considered quite  \n" +   
                    "dangerous and insane.";
            characterInfo[22] = "Clair Volt \n" +
                    "Series: Blitz Trigger \n" +
                    "Status: Villain \n" +
                    "Likes: Teddy Bears, Juggling, and Pep Rallies \n" + 
                    "Bio: In the year 1940, a secret government competition took place between  \n" +
                    "the various countries of the world. Each country utilized an experimental  \n" +
                    "human growth serum, on infant orphans and launched them into orbit. \n" +
                    "Now in the year 2240, the triggers have returned to earth to wage war with  \n" +
                    "one another in the name of their countries. Clair is the darling little child  \n" +
                    "from Saturn that represents Russia. She has a selfish mentality thats only  \n" +
                    "matched by her fighting ability (which she happily emphasizes with killer  \n" +
                    "toys). Of course her collection of ghastly teddy bears is a sight in and of  \n" +
                    "itself. Though as of late she seems to be missing one particular bear in a  \n" +
                    "spotted bow tie..";
            characterInfo[23] = "Cross Dino \n" +
                    "Series: Matching Pair \n" +
                    "Likes: Hunting, Acrobatics, and Weaponry \n" + 
                    "Bio: Rika Mayfellows and her Dinosaur companion Cross, are champion  \n" +
                    "hunters and mercenaries. Theyll complete a mission at all cost, and always  \n" +
                    "get their man. Though Rikas hot temper has caused them to loose many a  \n" +
                    "smart mouthed bounty, simply because they didnt survive the trip back to  \n" +
                    "the base! Oh if only bounties didnt break so easily... she often thinks  \n" +
                    "of herself.";
            characterInfo[24] = "Variant Clair 2 \n" +
                    "Series: Blitz Trigger \n" +
                    "Status: Villain \n" +
                    "Likes: Teddy Bears, Juggling, and Pep Rallies \n" + 
                    "Bio: Sugar, spice, and everything nice makes Clair Volt tick. Well that and a  \n" +
                    "little poisonous hatred thrown in for good measure. Her Teddy Bears are  \n" +
                    "just dying to play with you.";
            characterInfo[25] = "Cat and Girl \n" +
                    "Likes: fish, poisonous snakes, and dark places \n" +
                    "Cat: He can take 3 forms, a house cat, a human cat hybrid, and a spiriteCat \n" +
                    "Girl: Likes: flowers, strawberry ice-cream, and videogames \n" +
                    "Hates: books, the dark, and most men\n" +
                    "comes from a broken family, her mother and father \n" + 
                    "argue each night, and her house is literally falling apart, \n" +
                    "then she finds a cat on her doorstep";
            characterInfo[26] = "ElraRen. Chibi \n" +
                    "Kesshi a 3 tailed fox, also the coloring artist of ElraRen \n" +
                    "Yume: a black cat, also the ink artist of ElraRen \n" +
                    "Saido: a goat bunny mix, also the pencil and sub coloring artist of ElraRen";
            characterInfo[27] = "Evalynn \n" +
                    "Likes: boys, parties, shopping, everything a teenager likes to do \n" +
                    "character from ElraRens story Vampire Heart: Bloodlust \n" +
                    "She is the descendant of Leon and his wife Anna, and is part vampire. \n" +
                    "She is a 17 year old high school student";
            characterInfo[28] = "Flux Capacitor2 \n" +
                   "Series: Blitz Trigger \n" +
                   "Status: Villain \n" +
                   "Likes: Death, Pillows, and Pie \n" +
                   "Bio: Flux is the rabbit, bear, cat hybrid that represents the country of Japan  \n" +
                   "and hails from the dwarf planet Pluto. Each combatant from each planet is  \n" +
                   "endowed with powerful super human abilities. In Fluxs case there is a  \n" +
                   "measure of uncertainty as to how she got her signature look, though records  \n" +
                   "list that at one time she was human. What is very clear is that Flux is  \n" +
                   "possibly one of the most dangerous Trigger combatants out there, if only for  \n" +
                   "her random and highly unorthodox fighting style, as well as her  \n" +
                   "questionable sanity. The offspring concealed in the large egg resting upon her  \n" +
                   "head is every bit as dangerous as she is!";
            characterInfo[29] = "Flux Capacitor3 \n" +
                   "Series: Blitz Trigger \n" +
                   "Status: Villain \n" +
                   "Likes: Death, Pillows, and Pie \n" +
                   "Bio: Flux is the rabbit, bear, cat hybrid that represents the country of Japan  \n" +
                   "and hails from the dwarf planet Pluto. Each combatant from each planet is  \n" +
                   "endowed with powerful super human abilities. In Fluxs case there is a  \n" +
                   "measure of uncertainty as to how she got her signature look, though records  \n" +
                   "list that at one time she was human. What is very clear is that Flux is  \n" +
                   "possibly one of the most dangerous Trigger combatants out there, if only for  \n" +
                   "her random and highly unorthodox fighting style, as well as her  \n" +
                   "questionable sanity. The offspring concealed in the large egg resting upon her  \n" +
                   "head is every bit as dangerous as she is!";
            characterInfo[30] = "Galatea and Kiloko \n" +
                   "Galatea is a demon sent to earth to try to kill Kiloko, she is \n" +
                   "also the secretary of the first gate of hell she has a more \n" +
                   "repulsive form but can only be in it when she is near death or \n" +
                   "behind hells gates. \n" +
                   "Kiloko is an angel from the heavens army, she was the best \n" +
                   "in her field, until they used her body to seal away a demon who \n" +
                   "was attacking heavens gates.  In order to keep the demon from \n" +
                   "returning to hell or earth it was sealed away inside kilokos right " +
                   " eye.";
            characterInfo[31] = "Kiloko \n" +
                   "An angel from the heavens army, she was the best \n" +
                   "in her field, until they used her body to seal away a demon who \n" +
                   "was attacking heavens gates.  In order to keep the demon from \n" +
                   "returning to hell or earth it was sealed away inside kilokos right " +
                   " eye.";
            characterInfo[32] = "Heavens reaper \n" +
                   "Logan from ElraRens story Heavens Reaper \n" +
                   "This is Logan he is the head of archives in heaven until he is \n" +
                   "sent to earth to become the next Death God (aka the king of the \n" +
                   "grim reapers) Logan has no knowledge of his past and is plagued \n" +
                   "with horrid nightmares. His mentor and current Death God, \n" +
                   "Dante is his only hope to recover his past.";
            characterInfo[33] = "Koi \n" +
                   "The second human bitten by Leon to become a vampire. \n" +
                   "Hergift is the ability to hunt down anything she is perusing. She was \n" +
                   "abused by her father and sold to a brother house in Japan when she \n" +
                   "was 17.  She has hated men ever since, and her choice of blood is male \n" +
                   "humans who have impure hearts. Her choice of weapon is a katana \n" +
                   "that controls vampire blood to rip apart her enemy.  Koi is often seen \n" +
                   "with an expressionless face, and loves to pick on Noah more than \n" +
                   "anything else in the world.";
            characterInfo[34] = "Leon \n" +
                   "Leonidas Alexander Devonte is over 4000 years old  and the \n" +
                   "master of a brood of vampires known as the house of Devonte  \n" +
                   "Leon is the second son of Dracula himself, and is the only known \n" +
                   "vampire that can walk in the sun light.  Leons main goal in life is to kill \n" +
                   "his older brother Damien.";
            characterInfo[35] = "Princess Ariane Chibi \n" +
                   "Ariane is the princess of the Rolinian empire, she is also the most \n" +
                   "powerful mage in the country.  In the story Dream Catcher Rolinia is \n" +
                   "under attack by the neighboring country Darshia. Ariane must be \n" +
                   "taken to a far off country to be at her mothers side as the Darshian \n" +
                   "Empire begins their attack. Ariane is a kind hearted woman, whose \n" +
                   "body and soul is the essence of purity in her country.";
            characterInfo[36] = "Saido \n" +
                   "Saido comes from a large family where she is often neglected by \n" +
                   "her parents. All members of her family have discovered there powers \n" +
                   "except her youngest brother.  Every anthro is born with a power that \n" +
                   "is not discovered until shortly afer they hit puberty.  Saido does not \n" +
                   "know what her power is, she stresses herself out about it and worries \n" +
                   "about never getting her power. ";
            characterInfo[37] = "Shae Chibi \n" +
                   "Shae got his scar from his father, while attempting to protect his \n" +
                   "mother during a rage his father was in. Shae lost a small piece of his \n" +
                   "face, and a large chunk of his right ear. The hearing in his right ear is \n" +
                   "bad due to the attack. ";
            characterInfo[38] = "Shae chr \n" +
                   "Shae (or Shane) from Dream Catcher  is a Vardian, a species know \n" +
                   "for their short tempers and violence. Shae made a deal with the \n" +
                   "death god to collect souls in battle, and in return he will get a sword \n" +
                   "called the orgy of pain which can rip souls from its victims and give \n" +
                   "power to the wielder.";
            characterInfo[39] = "Tasukeru \n" +
                   "Tesu comes from a small family, his father died when he was \n" +
                   "young and his mother and older brother struggled to raise him. He met \n" +
                   "his girlfriend Yurai when he was 14 he was taking car apart when  it \n" +
                   "decided to attack Yurai.  She has held it over his head since then.";
            characterInfo[40] = "Tesu and Saido 2 \n" +
                   "Tesu and saido seem to be falling further and further into love as \n" +
                   "the days go by, but with tesu already having a girlfriend he has to be \n" +
                   "committed to by force, the two of them seem like they can never be \n" +
                   "together.";
            characterInfo[41] = "Tesu and saido head shots \n" +
                   "Tesu joined the lights crew for his schools drama club to expand \n" +
                   "his technopath skills, and soon after Saido-chan joined to be near \n" +
                   "him. They often spent their free time in the back rooms watching \n" +
                   "movies on Saidos portabul dvd player, where Tesu normally falls \n" +
                   "asleep in the middle of the movies.";
            characterInfo[42] = "Tesu and saido school chibi \n" +
                   "Saido is an average Anthro highschool student. With average \n" +
                   "grades, she excels in art, and her worst subject is English. Saido \n" +
                   "is not a popular anthro, she seems to collect friends from each \n" +
                   "group. Tesus grades are above average but below genius, he \n" +
                   "excels in mathematics and his worst subject is history.";
            characterInfo[43] = "Tesu Full \n" +
                   "Tesu is a Technopath, he has the ability to manipulate anything \n" +
                   "with an electronic pulse.  He discovered his ability when the car his \n" +
                   "Aunt was driving in began to swerve in a rain storm. Tesus power \n" +
                   "activated to save him and his aunt from an oncoming semi truck.";
            characterInfo[44] = "Yaginza Chibi \n" +
                   "Yaginza is a male Capubella that is over 200 years old, and he is \n" +
                   "stuck in the appearance of an 11 year old child when he is \n" +
                   "supposed to look like a 27 year old.  Secretly he is possessed by \n" +
                   "Gunshin the God of war, causing his body to stop aging.  Ginza is \n" +
                   "an remarkable marksman his key weapon is a bow with \n" +
                   "unlimited arrows supplied by the cuffs around his wrists. ";
            characterInfo[45] = "Little Bot Elite \n" +
                    "Series: Infection \n" +
                    "Status: Villain \n" +
                    "Likes: Cowering In Terror, Traveling In Large Numbers, Fighting Cole \n" + 
                    "Bio: The smallest and ironically main guardian of the TerraClean disposal  \n" +
                    "facility, is the XQ3 RR Series: Little Bot Unit. The Little Bots are thick  \n" +
                    "as flies in this place and love to give no end of trouble to our hero Cole. \n" +
                    "Fortunately, they are are armed only with a dual plasma cannons.  ";
            characterInfo[46] = "Sigma -X-Variabeast \n" +
                    "Series: Project Allure \n" +
                    "Status: Villain \n" +
                    "Likes: Caves, Flowers, and Bolts \n" + 
                    "Bio: Variabeast is a cacophony of robotic animals, merged into one, and let fly in \n" +
                    "the deep sectors of outer space. A mechanical scorpion and a mechanical\n" +
                    "humming bird fused together and piloted by the outlaw bounty hunter Hawkin Ray.\n" +
                    "Sigma -X- Variabeast is a spacecraft like no other, both large and extremely \n" +
                    "maneuverable. While the humming bird side operates at peak efficiency by day,\n" +
                    "the scorpion side can kill  almost instantaneously by night.";
            characterInfo[47] = "Relic: The Antimatter Persona\n" +
                    "Series: Blitz Trigger\n" +
                    "Status: Villain\n" +
                    "Likes: Protons, Electrons, and Creation\n" + 
                    "Bio: Relic is the deviation between reality and non-existence.\n" +
                    "Its sole purpose is to  generate and destroy.\n" + 
                    "Incubated in a black hole, Relic can bend light, combine atoms, tear molecules,\n" +
                    "and if necessary, delete life without sympathy. Its true intentions are as of \n" +
                    "yet unknown, but the innocent eyes on the girlish form it evolved into,\n" +
                    "glimmer with a fear inspiring power. Relic patiently awaits battle with the\n" +
                    "last Trigger Combatant standing.";
            characterInfo[48] = "Variant Blain\n" +
                    "Series: Rebound\n" +
                    "Status: Hero\n" +
                    "Likes: Meat, Dessert, and Toys\n" + 
                    "Bio: The blood of Blains powerful ancestors courses through his veins.\n" +
                    "Their wolf like fighting prowess beckons him at every turn.\n" +
                    "Perhaps there is more to Blain, then even he \n" +
                    "know...";
            // Slot 49 is the last one; noOfItems is 50, so the table holds no further entries.
            characterInfo[49] = "Julia Cross\n" +
                    "Series: Project Allure\n" +
                    "Status: Hero\n" +
                    "Likes: Science, Hosiery, and Aeronautics\n" + 
                    "Bio: First Lab Officer Julia Cross is the radio command that gives Chain Castor,\n" + 
                    "pilot of the star jet, the Allure, background information on each of the bounty \n" +
                    "hunters he encounters, as well as running routine diagnostics on Chains space craft.\n" +
                    "Julia treats  Chain like a child and is quick to \n" +
                    "reprimand him, but uses this to mask \n" +
                    "her deep affection for the guy.";
        }

        /// <summary>
        /// Call once per frame after Load and before Draw. It handles input first, then positions
        /// the sprites for the new selection, then refreshes the credits for it.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            // Reset every frame, so the B prompt is at this spot from the first Update onward.
            bButtonSprite.SetPosition = new Vector2(280, 610);
            // Runs player-two setup on each frame that ControllerManager reports player two as
            // unavailable.
            if (!ControllerManager.playerTwoAvailable)
                ControllerManager.ControllerSetupPlayerTwo(gameTime);

            #region Input To Cycle Between The Items
            // Held-direction repeat: while any direction is held, the timer builds up, and once it
            // passes 0.2 seconds the selection moves by one and the timer restarts. At 60 frames
            // per second, that is one step every 13 frames.
            if (ControllerManager.downPressedAny || ControllerManager.upPressedAny || ControllerManager.rightPressedAny || ControllerManager.leftPressedAny)
            {
                cycleTimer += gameTime.ElapsedGameTime.TotalSeconds;
                // Each step zeroes the timer that the later checks test, so at most one held step
                // happens per frame even if several directions are held.
                if (cycleTimer > .2d && (ControllerManager.downPressedAny) && selectedItem > 0)
                {
                    // In held repeat, down moves back one card and up moves forward one; locked
                    // cards are not skipped here.
                    selectedItem--;
                    cycleTimer = 0;
                }
                if (cycleTimer > .2d && (ControllerManager.upPressedAny) && selectedItem < noOfItems - 1)
                {
                    selectedItem++;
                    cycleTimer = 0;
                }
                // Held right and left step one card at a time with no skipping. Only the
                // first-press branches below jump over locked cards.
                if (cycleTimer > .2d && (ControllerManager.rightPressedAny) && selectedItem < noOfItems - 1)
                {
                    selectedItem++;
                    cycleTimer = 0;
                }
                if (cycleTimer > .2d && (ControllerManager.leftPressedAny) && selectedItem > 0)
                {
                    selectedItem--;
                    cycleTimer = 0;
                }
            }
            else
            {
                // Releasing every direction restarts the count, so a new hold must last past 0.2
                // seconds before it repeats.
                cycleTimer = 0;
            }

            // A fresh left press moves back to the nearest unlocked card below, or to 0 if none
            // exists. With unlocked {0, 2} and selection 5, it steps 4, then 3, then stops at 2.
            if ((ControllerManager.leftJustPressedAny) && selectedItem > 0)
            {
                selectedItem--;
                // The loop steps down and stops at the first unlocked index. It ends once it
                // reaches 0, so 0 is reached even when card 0 is locked.
                for (int i = selectedItem; i > 0; i--)
                {
                    if (MatchingPairsSaveGame.Instance.UnlockedCards.Contains(selectedItem))
                    {
                        break;
                    }
                    selectedItem--;
                }
            }
            // A fresh right press moves forward to the nearest unlocked card above, or to 49 if
            // none exists. With only 8 unlocked and selection 5, it steps 6, then 7, then stops at
            // 8.
            if ((ControllerManager.rightJustPressedAny) && selectedItem < noOfItems - 1)
            {
                selectedItem++;
                // The count of 49 passes is enough to climb from 1 to 49. The check against
                // noOfItems - 1 stops the climb at the last card, so the index never passes 49.
                for (int i = 0; i < noOfItems - 1; i++)
                {
                    if (MatchingPairsSaveGame.Instance.UnlockedCards.Contains(selectedItem) || selectedItem >= noOfItems - 1)
                    {
                        break;
                    }
                    selectedItem++;
                }
            }

            // Fresh up and down presses move by exactly one card, locked or not, unlike left and
            // right.
            if ((ControllerManager.upJustPressedAny) && selectedItem < noOfItems - 1)
            {
                selectedItem++;
            }
            if ((ControllerManager.downJustPressedAny) && selectedItem > 0)
            {
                selectedItem--;
            }

            #endregion
            // A toggles the bio overlay on each fresh press.
            if (ControllerManager.aJustPressedAny)
            {
                if (showBio)
                {
                    showBio = false;
                }
                else
                {
                    showBio = true;
                }
            }
            // Lays out the cards from the new selection. Only the three before it (left column)
            // and the three after it (right column) get positions, and the rest keep whatever
            // position they had. Draw skips those.
            for (int i = 0; i < noOfItems; i++)
            {
                #region Card Positions
                // Reset every frame so any scale change made elsewhere does not last.
                cardSprites[i].Scale = nonSelectedItemScale;

                // With selection 10, cards 7, 8 and 9 land at x 100 and y 0, 250 and 500. With
                // selection 1, only card 0 matches, at y 500, because the other offsets are
                // negative.
                if (i == selectedItem - 3)
                {
                    cardSprites[i].SetPosition = new Vector2(leftMargin, 0);
                }
                if (i == selectedItem - 2)
                {
                    cardSprites[i].SetPosition = new Vector2(leftMargin, spacing);
                }
                if (i == selectedItem - 1)
                {
                    cardSprites[i].SetPosition = new Vector2(leftMargin, spacing * 2);
                }
                // The selected card is shown through its gallery sprite rather than its card
                // sprite, which Draw skips at this index.
                if (i == selectedItem)
                {
                    gallerySprites[i].SetPosition = selectedItemPosition;
                    gallerySprites[i].Scale = selectedItemScale;
                }
                // With selection 10, cards 11, 12 and 13 land at x 1000 and y 0, 250 and 500. Near
                // index 49, the indices past the end match no card, so that column is only partly
                // filled.
                if (i == selectedItem + 1)
                {
                    cardSprites[i].SetPosition = new Vector2(rightMargin, 0);
                }
                if (i == selectedItem + 2)
                {
                    cardSprites[i].SetPosition = new Vector2(rightMargin, spacing);
                }
                if (i == selectedItem + 3)
                {
                    cardSprites[i].SetPosition = new Vector2(rightMargin, spacing * 2);
                }

                //Sets position of card back to be on top of the cards
                cardBacks[i].SetPosition = cardSprites[i].SetPosition;
                #endregion
            }
            // Back or B hands control to StateManager. The rest of this Update still runs in the
            // same frame.
            if (ControllerManager.backJustPressedAny || ControllerManager.bJustPressedAny)
                StateManager.NextState();
            // Runs after the selection is final for this frame, so the credits match the card Draw
            // shows.
            UpdateDrawnColoredBy();
        }

        /// <summary>
        /// Layers from back to front: background, selected art and its cover, side cards with their
        /// backs and labels, the optional bio overlay, and last the button prompts. The prompts
        /// therefore stay undimmed.
        /// </summary>
        public static void Draw(CustomSpriteBatch spriteBatch, GameTime gameTime)
        {
            backgrounds[backgroundNumber].Draw(spriteBatch);
            // The art is drawn even when locked, and the translucent cover below sits on top of
            // it.
            gallerySprites[selectedItem].Draw(spriteBatch);
            if (!MatchingPairsSaveGame.Instance.UnlockedCards.Contains(selectedItem))
            {
                largeBack.Draw(spriteBatch);
                spriteBatch.DrawString(fontMedium, "Card Locked:  \n Unlock by Playing the game", new Vector2(450, 350), Color.White);
            }

            // Each pass over all 50 indices draws the selected card's number label and the side
            // cards within three places of the selection.
            for (int i = 0; i < noOfItems; i++)
            {
                // One-based, like the side-card labels.
                if (i == selectedItem && (MatchingPairsSaveGame.Instance.UnlockedCards.Contains(selectedItem) == false))
                {
                    // Shown only for a locked selection, so the number appears together with the
                    // "Card Locked" text.
                    spriteBatch.DrawString(fontMedium, (i + 1).ToString(), new Vector2(620, 350), Color.White);

                }
                cardNo = (i + 1);
                // Matches the six slots Update positions. With selection 10, indices 7 to 13 pass
                // except 10 itself.
                if (i > selectedItem - 4 && i < selectedItem + 4 && i != selectedItem)
                {
                    // The card face is drawn first so that, for a locked card, the back drawn next
                    // covers it.
                    cardSprites[i].Draw(spriteBatch);

                    if (MatchingPairsSaveGame.Instance.UnlockedCards.Contains(i) == false)
                    {
                        // The label offset depends on the column: cards before the selection (left
                        // column at x 100) put it 70 pixels right, and cards after it (right
                        // column at x 1000) put it 15 pixels left.
                        if (i < selectedItem)
                        {
                            cardBacks[i].Draw(spriteBatch);
                            spriteBatch.DrawString(fontMedium, "Locked \n    " + cardNo.ToString(), new Vector2(cardSprites[i].SetPosition.X + 70, cardSprites[i].SetPosition.Y + 100), Color.White);
                        }
                        else
                        {
                            cardBacks[i].Draw(spriteBatch);
                            spriteBatch.DrawString(fontMedium, "Locked \n    " + cardNo.ToString(), new Vector2(cardSprites[i].SetPosition.X - 15, cardSprites[i].SetPosition.Y + 100), Color.White);
                        }
                    }
                }
            }

            // The dimming sprite is drawn after the cards so that it darkens them, and the text
            // after it so the text stays bright.
            if (showBio == true)
            {

                blackScreen.Draw(spriteBatch);

                if (MatchingPairsSaveGame.Instance.UnlockedCards.Contains(selectedItem))
                {
                    // Prints the whole entry, title line included, at a fixed top-left spot, with
                    // the credits below it.
                    spriteBatch.DrawString(fontMedium, characterInfo[selectedItem], new Vector2(100, 100), Color.White);

                    spriteBatch.DrawString(fontMedium, "Drawn By: " + drawnBy, new Vector2(460, 610), Color.Gold);
                    spriteBatch.DrawString(fontMedium, "Colored By: " + coloredBy, new Vector2(460, 640), Color.Goldenrod);
                }
                else
                {
                    // A locked card shows only this message, so its text and credits stay hidden.
                    spriteBatch.DrawString(fontMedium, "Unlock Card To View Bio", new Vector2(450, 300), Color.White);
                }
            }
            
            // The A prompt is labelled "Info" because A toggles the bio overlay in Update.
            abuttonSprite.Draw(spriteBatch);
            spriteBatch.DrawString(fontMedium, "Info", new Vector2(880, 650), Color.White);

            // The B prompt is labelled "Exit" because B, like Back, calls StateManager.NextState
            // in Update.
            bButtonSprite.Draw(spriteBatch);
            spriteBatch.DrawString(fontMedium, "Exit", new Vector2(330, 650), Color.White);
        }

        /// <summary>
        /// Chooses which of two fixed credits each line shows for the current selection. The paired
        /// flag records which one the string holds, so a string is only rewritten when the
        /// selection moves across a range edge.
        /// </summary>
        private static void UpdateDrawnColoredBy()
        {
            // The first credit covers indices 0 to 23 except 15, plus 45 to 49. At selection 15,
            // the condition fails and the second credit is used.
            if ((selectedItem > -1 && selectedItem < 24 && selectedItem != 15) || (selectedItem > 44 && selectedItem < 50))
            {
                // On the first Update at index 0, the flag starts false, so this branch replaces
                // "Not Set" with the first credit.
                if (!drawnByDave)
                {
                    drawnBy = "Sam Kestrel";
                    drawnByDave = true;
                }
            }
            else if (drawnByDave)
            {
                drawnBy = "ElraRen.";
                drawnByDave = false;
            }

            // The first credit covers indices 7 to 21 except 12, 15 and 19, and every other index
            // gets the second. At selection 0, the flag starts true, so the else branch sets the
            // second credit on the first Update.
            if ((selectedItem > 6 && selectedItem < 22 && selectedItem != 12 && selectedItem != 15 && selectedItem != 19))
            {
                if (!coloredByDave)
                {
                    coloredBy = "Sam Kestrel";
                    coloredByDave = true;
                }
            }
            else if (coloredByDave)
            {
                coloredBy = "ElraRen.";
                coloredByDave = false;
            }
        }
        #endregion

        /// <summary>
        /// Clears only the selection and overlay. The held timer, the credits and the background
        /// choice are left alone, and the next Update recomputes the credits.
        /// </summary>
        public static void Reset()
        {
            selectedItem = 0;
            showBio = false;
        }

        /// <summary>
        /// Large artwork for each card; only the entry at selectedItem is positioned and drawn. It
        /// is public, so other code can reach it after Load.
        /// </summary>
        public static Sprite[] gallerySprites;
        /// <summary>
        /// Small card faces for the side columns, positioned by Update around the selection. It is
        /// public and filled by Load.
        /// </summary>
        public static Sprite[] cardSprites;
    }
}
