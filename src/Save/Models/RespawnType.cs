namespace Save.Models
{
    /// <summary>
    /// How a dead player comes back: not at all (the run ends in GameOver), after a video (with
    /// the starting gear and saved items), or plainly (full statuses only).
    /// </summary>
    public enum RespawnType
    {
        None,
        Video,
        Free
    }
}
