/*
 * Starts the game, then routes keys. Space hides the transition picture or advances the dialog,
 * and E and movement keys reach the player only when it exists and is not blocked.
 */
using System.Windows.Input;

namespace LAEngine
{
    public static class Program
    {
        public static void Main()
        {
            LAEngine.StartGame();
            WPFObjects.WPFObjects.OnKeyDown += OnKey;
        }

        static void OnKey(Key key)
        {
            if (key == Key.Space)
            {
                if (LAGD.TransPic.CanHide) LAGD.TransPic.Hide();
                else LAGD.DialogHandler.NextMessage();
                return;
            }
            // E goes to the dialog first. Only when NextMessage returns false can it reach UseGrid
            // below.
            if (key == Key.E && LAGD.DialogHandler.NextMessage()) return;
            if (LAGD.Player == null || LAGD.Player.isBlocked) return;
            if (key == Key.E) LAGD.Player.UseGrid();
            else if (key == Key.W || key == Key.Up) LAGD.Player.MoveOn(0, -1, "up");
            else if (key == Key.S || key == Key.Down) LAGD.Player.MoveOn(0, 1, "down");
            else if (key == Key.A || key == Key.Left) LAGD.Player.MoveOn(-1, 0, "left");
            else if (key == Key.D || key == Key.Right) LAGD.Player.MoveOn(1, 0, "right");
        }
    }
}
