/*
 * Decodes embedded image resources into SKBitmaps and keeps them in a static dictionary keyed by
 * resource name, so each name is decoded once per process. Instance returns a new object on every
 * access, but all instances share the one cache.
 */
using System.Collections.Generic;
using System.Reflection;
using SkiaSharp;

namespace Brivivel.Utilities
{
    public class SKBitmapFactory
    {
        /// <summary>
        /// The cache is static, so every instance shares it.
        /// </summary>
        private static readonly Dictionary<string, SKBitmap> _BitmapDictionary =
            new Dictionary<string, SKBitmap>();

        public static SKBitmapFactory Instance
        {
            get { return new SKBitmapFactory(); }
        }

        public SKBitmap GetSKBitmap(string resourceId)
        {
            // A cache hit returns the same SKBitmap object every time, so all callers share it.
            if (_BitmapDictionary.ContainsKey(resourceId))
            {
                return _BitmapDictionary[resourceId];
            }

            var assembly = this.GetType().GetTypeInfo().Assembly;
            // Reads from the assembly that defines SKBitmapFactory, so the images must be embedded
            // there.
            using (var stream = assembly.GetManifestResourceStream(resourceId))
            {
                var bitmap = SKBitmap.Decode(stream);
                _BitmapDictionary[resourceId] = bitmap;
                return bitmap;
            }
        }
    }
}
