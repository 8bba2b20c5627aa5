namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// A target item and its matching source item.
    /// </summary>
    internal class Pair<TTo, TFrom>
    {
        public Pair(TTo to, TFrom from)
        {
            To = to;
            From = from;
        }

        public TTo To { get; }

        public TFrom From { get; }
    }
}
