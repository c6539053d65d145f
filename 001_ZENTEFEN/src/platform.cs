namespace ZENTEFEN
{
    /// <summary>
    /// x32 is 0, so it is the default of an unassigned platform value.
    /// </summary>
    public enum platform
    {
        x32 = 0,
        x64 = 1
    }
}
