/*
 * Holds the shared game state: levelGridArr wraps a fixed array of 16 LevelGrid rows, and LAGD
 * keeps static slots for the player, pictures, transition picture and dialog handler that other
 * classes read and replace. The indexer subtracts LowerIndex, which is 0, so a row index equals
 * its array position.
 */
using System.Runtime.CompilerServices;
using static LAEngine.LAEngine;

namespace LAEngine
{
    public sealed partial class levelGridArr
    {
        public const int LowerIndex = 0;
        public const int UpperIndex = 15;
        public LevelGrid[] NullBasedArray;
        public int Length => NullBasedArray.Length;

        public levelGridArr()
        {
            // Every slot is filled here, so Clone and both operators can dereference each element
            // without null checks.
            NullBasedArray = new LevelGrid[16];
            for (int i = 0; i < 16; i++)
            {
                NullBasedArray[i] = new LevelGrid();
            }
        }

        public levelGridArr Clone()
        {
            levelGridArr copy = new levelGridArr();
            for (int i = 0; i < 16; i++)
            {
                // Each fresh row the constructor made for the copy is replaced by LevelGrid.Clone
                // of the matching source row.
                copy.NullBasedArray[i] = NullBasedArray[i].Clone();
            }
            return copy;
        }

        [IndexerName("index")]
        internal LevelGrid this[int index]
        {
            get { return NullBasedArray[index - LowerIndex]; }
            // Writing stores value.Clone(), not the assigned object itself.
            set { NullBasedArray[index - LowerIndex] = value.Clone(); }
        }

        /// <summary>
        /// Rows are compared pairwise with LevelGrid's own != operator; both operands are
        /// dereferenced directly, so each must be non-null.
        /// </summary>
        public static bool operator ==(levelGridArr left, levelGridArr right)
        {
            for (int i = 0; i < 16; i++)
            {
                if (left.NullBasedArray[i] != right.NullBasedArray[i])
                    return false;
            }
            return true;
        }

        public static bool operator !=(levelGridArr left, levelGridArr right)
        {
            for (int i = 0; i < 16; i++)
            {
                if (left.NullBasedArray[i] != right.NullBasedArray[i])
                    return true;
            }
            return false;
        }
    }

    public static class LAConst
    {
        // Сдвиг столбцов сетки: LoadLevel и EndBattle берут x без сдвига
        public const int offCol = 0;
    }

    // Константные объекты, доступные к изменению в других классах
    public static class LAGD
    {
        public static IPlayerWorld Player;
        /// <summary>
        /// Created at type initialization, so the grid always starts with 16 new rows.
        /// </summary>
        public static levelGridArr Grid = new levelGridArr();
        public static WPFObjects.PictureWPF LevelPic;
        public static WPFObjects.PictureWPF CombatPic;
        public static WPFObjects.PictureWPF BgPic;
        public static ITransitionPic TransPic;
        public static IDialogHandler DialogHandler;
    }
}
