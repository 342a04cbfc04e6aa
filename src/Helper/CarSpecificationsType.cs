namespace Assets.Scripts.Helper
{
    /// <summary>
    /// The design keys of a car's specification (see CarSpecificationHelper).
    /// </summary>
    public enum CarSpecificationsType
    {
        Body = 5,
        Cabin = 6,
        Wheel = 7,
        Graffiti = 8,
        GraffitiColor = 9
    }
}
