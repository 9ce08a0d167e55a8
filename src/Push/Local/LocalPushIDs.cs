namespace Push.Local
{
    /// <summary>
    /// Ids under which local pushes are scheduled; a new push under an id replaces the old one.
    /// </summary>
    public enum LocalPushIDs
    {
        First = 1,
        Third = 3
    }
}
