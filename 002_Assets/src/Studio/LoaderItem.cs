/*
 * Handle for one load: Loader calls onComplete with the result or onError with the error, and the
 * fluent OnComplete and OnError set them, each replacing any earlier callback.
 */
using System;

namespace Studio
{
    public class LoaderItem
    {
        public string Url;
        /// <summary>
        /// Declared on the base class so Loader's failure path can report on any item, whatever its
        /// result type.
        /// </summary>
        public Action<object, LoaderItem> onError;

        public LoaderItem(string url)
        {
            Url = url;
        }
    }

    public class LoaderItem<T> : LoaderItem
    {
        public Action<T, LoaderItem> onComplete;

        public LoaderItem(string url) : base(url)
        {
        }

        public LoaderItem<T> OnComplete(Action<T, LoaderItem> callback)
        {
            onComplete = callback;
            return this;
        }

        public LoaderItem<T> OnError(Action<object, LoaderItem> callback)
        {
            onError = callback;
            return this;
        }
    }
}
