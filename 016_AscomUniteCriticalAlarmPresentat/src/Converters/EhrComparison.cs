namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    /// <summary>
    /// Values of <c>EhrElementModel.Comparison</c>: the positions in its ComparisonList.
    /// </summary>
    public static class EhrComparison
    {
        public const int None = 0;
        public new const int Equals = 1;
        public const int NotEquals = 2;
        public const int Contains = 3;
        public const int NotContains = 4;
        public const int NotEmpty = 5;
    }

    /// <summary>
    /// Values of <c>EventConditionGuiModel.Comparison</c>; a new blank trigger condition starts with <see cref="Equals"/>.
    /// </summary>
    public static class ComparisonValues
    {
        public new const int Equals = 0;
    }
}
