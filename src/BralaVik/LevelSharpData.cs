/*
 * The level's map data as Logic.Sharpes.GetLevelMapData builds it; only the level id is read.
 */
namespace BralaVik
{
    public class LevelSharpData
    {
        public int Id { get; private set; }

        public LevelSharpData(int id, int sharpId, string sharp, string darts, string[] gears)
        {
            Id = id;
        }
    }
}
