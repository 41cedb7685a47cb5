/*
 * Two enums: nine anchor positions on a three-by-three grid, and four font style combinations.
 */
namespace GraphWPF
{
  public enum Alignment
  {
    LeftTop,
    CenterTop,
    RightTop,
    LeftCenter,
    Center,
    RightCenter,
    LeftBottom,
    CenterBottom,
    RightBottom
  }
  public enum  FontStyle
  {
    Normal,
    Bold,
    Italic,
    BoldItalic
  }
}
