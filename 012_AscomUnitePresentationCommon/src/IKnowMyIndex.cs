/*
 * Contracts for items that report their own index and whether they are first or last in a
 * sequence.
 */
using System;

namespace Ascom.Unite.Presentation.Common
{
    public interface IKnowMyIndex
    {
        int MyIndex { get; }

        void RaiseIndexChanged();
    }

    public interface IKnowMyPosition<T> : IKnowMyIndex
    {
        Func<T, bool> IsLastMethod { get; set; }

        Func<T, int> IndexMethod { get; set; }

        bool IsFirst { get; }

        bool IsLast { get; }
    }
}
