/// <summary>
/// Which way a road section turns; Data builds one of each.
/// </summary>
public enum RoadSectionDirection
{
  Straight,
  Left,
  Right
}
