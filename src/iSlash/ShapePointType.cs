namespace iSlash
{
    // Kind of a shape vertex; stored as an int in the level XML point triples (x,y,type).
    public enum ShapePointType
    {
        Normal = 0,
        Iron = 1,
        Fire = 2
    }
}
