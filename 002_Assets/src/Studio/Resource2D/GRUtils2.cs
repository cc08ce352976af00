/*
 * Static helpers that turn a JSON map of id to signature into resource objects, pick each
 * resource's kind from the id's file extension, write cache files and turn bytes into text that
 * may be encrypted. ParseConfig relies on GetExtension and the two extension tables, so those
 * tables decide which ids become GRText, which become GRImage and which are dropped. Extensions
 * returns the same tables by kind. Nothing here holds mutable state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Studio.BC;

namespace Studio.Resource2D
{
    /// <summary>Helpers of GameResource2: the cache folder, the map (id → signature, the type told by the id's extension) and files.</summary>
    public static class GRUtils2
    {
        static readonly string[] TextExtensions = { "txt", "json" };
        static readonly string[] ImageExtensions = { "png", "jpg" };

        /// <summary>The 2D asset folder under persistentDataPath, without its trailing '/'.</summary>
        public static string GetCachePath()
        {
            // TrimEnd removes every trailing '/', so "a/b/" and "a/b//" both become "a/b".
            return InitFirstAssetController.Api.LocalUrlAsset2D.TrimEnd('/');
        }

        public static byte[] CopyBytes(byte[] source)
        {
            // Clone gives a new array with the same bytes, so changing the copy leaves the source
            // untouched; a null source throws.
            return (byte[])source.Clone();
        }

        public static string DecryptText(byte[] content, bool needDecrypt)
        {
            string text = Encoding.UTF8.GetString(content);
            // Decryption runs only when needDecrypt is true and HasEncrypt accepts the text;
            // otherwise the UTF-8 text is returned as read.
            return needDecrypt && Utils.SimpleEncryptDecrypt.HasEncrypt(text) ? Utils.SimpleEncryptDecrypt.Decrypt(text) : text;
        }

        /// <summary>The resources of a map {"id": "signature", ...}; ids of neither a text nor an image extension are left out.</summary>
        public static Dictionary<string, AGameResource> ParseConfig(string json)
        {
            var resources = new Dictionary<string, AGameResource>();
            foreach (var item in Utils.JsonToDictionary(json))
            {
                // The kind comes from the id's extension alone, e.g. "ui/Logo.PNG" gives "png" and
                // becomes a GRImage.
                string extension = GetExtension(item.Key);
                AGameResource resource;
                if (TextExtensions.Contains(extension))
                    resource = new GRText();
                else if (ImageExtensions.Contains(extension))
                    resource = new GRImage();
                else
                    continue;
                resource.id = item.Key;
                // The JSON value can be of any type; ToString gives its text form.
                resource.signature = item.Value.ToString();
                resources[item.Key] = resource;
            }
            return resources;
        }

        public static void WriteFile(byte[] data, string path, bool overwrite)
        {
            // Without overwrite, an existing file is kept and data is not written.
            if (!overwrite && File.Exists(path))
                return;
            // CreateDirectory makes every missing folder on the path and does nothing for folders
            // that already exist.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }

        public static string GetExtension(string id)
        {
            // e.g. "a/b.JSON" gives ".JSON", then "json"; an id with no extension matches neither
            // table.
            return Path.GetExtension(id).TrimStart('.').ToLowerInvariant();
        }

        public static string[] Extensions(GRType type)
        {
            if (type == GRType.Text)
                return TextExtensions;
            if (type == GRType.Image)
                return ImageExtensions;
            // Any other kind, Unknown included, gets a new array of all four extensions, text ones
            // first.
            return TextExtensions.Concat(ImageExtensions).ToArray();
        }

        public static string Join(string[] values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
