/*
 * Holds a fixed set of 27 grid records in a zero-based array, with indexed access, enumeration,
 * cloning and element-wise equality. The constructor initialises every record. Clone copies the
 * source's records over a freshly built grid. get_val hands out a reference, so callers can change
 * a record in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LAEngine
{
  public sealed partial class LevelGrid: System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<levelGridRecord>
  {
    public levelGridRecord[] NullBasedArray;
    public Int32 Length => this.NullBasedArray.Length;
    public levelGridRecord this[Int32 index] => this.NullBasedArray[index];
    public LevelGrid()
    {
      this.NullBasedArray = new levelGridRecord[27];
      for (Int32 i = 0; i < 27; i++)
      {
        this.NullBasedArray[i].InitRecord();
      }
    }
    public LevelGrid Clone()
    {
      LevelGrid result = new LevelGrid();
      // This overwrites the records that the new grid's constructor has just initialised, so the
      // clone ends up holding the source's records.
      Array.Copy(this.NullBasedArray, result.NullBasedArray, 27);
      return result;
    }
    /// <summary>
    /// The result is a reference into the array, so any change made through it alters this grid's
    /// record directly.
    /// </summary>
    internal ref levelGridRecord get_val(Int32 param)
    {
      return ref this.NullBasedArray[param];
    }
    internal void set_val(Int32 left, levelGridRecord right)
    {
      this.NullBasedArray[left] = right;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.NullBasedArray.GetEnumerator();
    public System.Collections.Generic.IEnumerator<levelGridRecord> GetEnumerator() => ((System.Collections.Generic.IEnumerable<levelGridRecord>)this.NullBasedArray).GetEnumerator();
    public static Boolean operator ==(LevelGrid a, LevelGrid b)
    {
      if (Object.ReferenceEquals(a, b)) return true;
      // One null operand makes the grids unequal, while two nulls have already counted as the same
      // reference.
      if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null)) return false;
      for (Int32 i = 0; i < 27; i++)
      {
        if (a.NullBasedArray[i] != b.NullBasedArray[i]) return false;
      }
      return true;
    }
    public static Boolean operator !=(LevelGrid a, LevelGrid b)
    {
      if (Object.ReferenceEquals(a, b)) return false;
      if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null)) return true;
      for (Int32 i = 0; i < 27; i++)
      {
        if (a.NullBasedArray[i] != b.NullBasedArray[i]) return true;
      }
      return false;
    }
  }
}
