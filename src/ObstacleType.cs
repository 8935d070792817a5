/*
 * Separates iron edge pieces from ordinary obstacles by ObstacleType.
 */
using BralaVik;

public enum ObstacleType
{
    IronEdge,
    Obstacle
};
