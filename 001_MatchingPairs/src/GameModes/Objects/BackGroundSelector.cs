using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using MetaEngine.Graphics;


namespace Matching_Pairs.GameModes.Objects
{
    /// <summary>
    /// Keeps gallery textures addressable by a name equal to their position in the array passed to
    /// the constructor.
    /// </summary>
    public class BackGroundSelector
    {
        readonly List<Texture2D> images = new List<Texture2D>();

        // Names each texture after its index and stores it in the list.
        public BackGroundSelector(Texture2D[] images)
        {
            for (int i = 0; i < images.Length; i++)
            {
                var image = images[i];
                // Overwrites any name the texture already had, so lookups only match "0", "1", and
                // so on up to Length - 1.
                image.Name = i.ToString();
                this.images.Add(image);
            }
        }

        // Finds an Image for the gallery based on the name of the card being flipped.
        public Texture2D GetGalleryImageForCard(string cardName)
        {
            // Returns null when no texture has that name, for example a card name outside 0 to
            // Length - 1.
            return images.Find(texture => texture.Name == cardName);
        }
    }
}
