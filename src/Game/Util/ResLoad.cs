/*
 * Holds a static map from atlas names to SpriteAtlas objects: PutAtlas fills it from ResCache,
 * ClearAtlas drops entries, and GetAtlas and GetSprite read only from the map, so lookups return
 * null until that atlas has been put.
 */
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game.Util
{
    public class ResLoad
    {
        #region 图集缓存

        /// <summary>
        /// 保留的图集缓存 k:资源路径 v:图集资源
        /// </summary>
        private static Dictionary<string, SpriteAtlas> SpriteAtlasCache = new Dictionary<string, SpriteAtlas>();

        /// <summary>
        /// 保留图集
        /// </summary>
        /// <param name="atlas">图集资源名</param>
        public static void PutAtlas(string atlas)
        {
            // Putting a name that is already held keeps the first atlas and does not call ResCache
            // again.
            if (!SpriteAtlasCache.ContainsKey(atlas))
            {
                SpriteAtlasCache.Add(atlas, ResCache.Get<SpriteAtlas>(atlas));
            }
        }

        /// <summary>
        /// 清除图集
        /// </summary>
        public static void ClearAtlas(string atlas)
        {
            // Unknown names are ignored; only this map's reference to the atlas is dropped.
            if (SpriteAtlasCache.ContainsKey(atlas))
            {
                SpriteAtlasCache.Remove(atlas);
            }
        }

        /// <summary>
        /// 通过图集资源名，获取图集资源
        /// </summary>
        /// <param name="atlas">图集资源名</param>
        public static SpriteAtlas GetAtlas(string atlas)
        {
            if (SpriteAtlasCache.TryGetValue(atlas, out var atlasValue))
            {
                return atlasValue;
            }

            return null;
        }

        /// <summary>
        /// 获取图集中的图片，不进行图集缓存，不用的时候请自己主动释放
        /// </summary>
        /// <param name="atlasName">图集名</param>
        /// <param name="spriteName">图片名</param>
        public static Sprite GetSprite(string atlasName, string spriteName)
        {
            var atlas = GetAtlas(atlasName);
            if (atlas != null)
            {
                // Unity's SpriteAtlas.GetSprite returns a clone of the sprite, or null for an
                // unknown sprite name.
                return atlas.GetSprite(spriteName);
            }

            return null;
        }

        #endregion
    }
}
