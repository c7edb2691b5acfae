namespace Autodesk.Catalyst.Novastar.UI.Explode.Strategies
{
    /// <summary>
    /// How a manual explode moves the dragged components: all along the dragged direction, each
    /// separated from the others, or neither while the direction is set.
    /// </summary>
    public enum ExplodeType
    {
        PullDefault,
        PullAutoSeparate,
        SetDirection
    }

    /// <summary>
    /// Makes the strategy of an explode type.
    /// </summary>
    internal static class ExplodeStrategyBuilder
    {
        public static ExplodeStrategy BuildStrategy(ExplodeContext context)
        {
            switch (context.ExplodeType)
            {
                case ExplodeType.PullAutoSeparate:
                    return new PullAutoSeparateStrategy(context);
                case ExplodeType.PullDefault:
                    return new PullDefaultStrategy(context);
                default:
                    return null;
            }
        }
    }
}
