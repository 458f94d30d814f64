using System;
using System.Reactive.Disposables;

namespace DeepL.Utilities.Extensions
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// Hands the disposable to the composite, which disposes it together with the rest.
        /// </summary>
        public static IDisposable DisposeLaterBy(this IDisposable disposable, CompositeDisposable compositeDisposable)
        {
            compositeDisposable.Add(disposable);
            return disposable;
        }
    }
}
