/*
 * A XAML markup extension that looks up a localized string for Key in AppResources, using
 * AppResources.Culture. An empty key returns the literal "Key is null". A key with no resource
 * returns the key itself, so an untranslated entry shows its own name.
 */
using System;
using System.Resources;
using Brivivel.Resources.Strings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.Utilities
{
    /// <summary>
    /// ContentProperty lets the key be written as the extension's bare content.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(this.Key))
            {
                return "Key is null";
            }

            var resourceManager = AppResources.ResourceManager;
            var t = resourceManager.GetString(this.Key, AppResources.Culture);

            if (t == null)
            {
                return this.Key;
            }

            return t;
        }
    }
}
