namespace Survival.Ai.Enemy
{
    /// <summary>
    /// One step of an enemy's sequence: its id and the id that follows each way it can end
    /// (in TypeEndAction order: done, fail, then a third outcome). -1 means the sequence stops.
    /// </summary>
    public class Step
    {
        public readonly int Id;
        private readonly int[] _next;

        public Step(int id, params int[] next)
        {
            Id = id;
            _next = next;
        }

        public int Next(TypeEndAction type)
        {
            var index = (int)type;
            return index < _next.Length ? _next[index] : -1;
        }
    }
}
