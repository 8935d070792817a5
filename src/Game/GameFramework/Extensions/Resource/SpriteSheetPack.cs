/*
 * Asset that maps names to sprites through a serialized list, searched front to back on each
 * lookup.
 */
using System.Collections.Generic;
using GameFramework;

namespace Game.GameFramework.Extensions.Resource
{
    public class SpriteSheetPack : UnityEngine.ScriptableObject
    {
        public List<SpriteSheetPackInfo> Sprites;

        /// <summary>
        /// Names match exactly and case-sensitively, and with duplicate names the first entry wins.
        /// A miss logs an error and returns null, so use HasSpriteByName to test silently.
        /// </summary>
        public UnityEngine.Sprite GetSpriteByName(string spriteName)
        {
            var spriteInfo = Sprites.Find(info => info.Name.Equals(spriteName));
            if (spriteInfo == null)
            {
                Log.Error("sprite sheet not found name is : {0}", spriteName);
                return null;
            }

            return spriteInfo.Sprite;
        }

        public bool HasSpriteByName(string spriteName)
        {
            var spriteInfo = Sprites.Find(info => info.Name.Equals(spriteName));
            return spriteInfo != null;
        }

        /// <summary>
        /// Serializable so Unity saves the list inside the asset.
        /// </summary>
        [System.Serializable]
        public class SpriteSheetPackInfo
        {
            public string Name;
            public UnityEngine.Sprite Sprite;

            public SpriteSheetPackInfo(string name, UnityEngine.Sprite sprite)
            {
                Name = name;
                Sprite = sprite;
            }
        }
    }
}
