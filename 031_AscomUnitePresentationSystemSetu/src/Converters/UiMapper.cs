namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using AutoMapper;

    /// <summary>
    /// Maps same-named members between a facade model and its UI model; the map of a pair is made on first use.
    /// </summary>
    internal static class UiMapper
    {
        public static TTarget Map<TSource, TTarget>(TSource source) where TTarget : class
        {
            return source == null ? null : (TTarget)Mapper.DynamicMap(source, null, typeof(TSource), typeof(TTarget));
        }

        public static void Project<TSource, TTarget>(TSource source, TTarget target, Action<bool> protect = null)
        {
            protect?.Invoke(true);
            try
            {
                Mapper.DynamicMap(source, target, typeof(TSource), typeof(TTarget));
            }
            finally
            {
                protect?.Invoke(false);
            }
        }
    }
}
