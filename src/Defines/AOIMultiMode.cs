namespace uEye.Defines
{
    /// <summary>
    /// Selects which axes take multiple AOIs.
    /// </summary>
    public enum AOIMultiMode : int
    {
        MultiModeAxes_X_Y = 1,
        MultiModeAxes_Y = 2
    }
}
