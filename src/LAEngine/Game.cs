/*
 * Drives the game through static methods. StartGame sets up the window and the shared LAGD
 * transition and dialog objects, then draws the main menu, whose buttons lead to the rules,
 * confirm and about screens or to exit. A level is entered through ChangeLevel: CloseLevel tears
 * down the current level, the level name and the battle player's hp and armor are written to
 * data/userdata.json, and LoadLevel fills LAGD.Grid from the LDtk project. All state is static,
 * held in LAGD and BattleProcessor.PlayerBattle. StartGame has to run before LoadLevel, because
 * LoadLevel uses LAGD.TransPic.
 */
using System;
using System.Linq;
using System.Numerics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using WPFObjects;
using LAEngine;

namespace LAEngine
{
  [LAEngineAttribute]
  public class LAEngine
  {
    /// <summary>
    /// Each call makes its own TimedProcedure and timer, so several delays can run side by side. p
    /// is not called here but from the timer's RunAndStop handler, about delay milliseconds later.
    /// EngineTests expects DelayAction(50, f) to run f once.
    /// </summary>
    public static void DelayAction(int delay, Action p)
    {
      TimedProcedure timed = new TimedProcedure();
      timed.Holder = new ProcedureHolder(p);
      timed.Ticker = new Timers.Timer(delay, new Timers.ElapsedHandler(timed.RunAndStop));
      timed.Ticker.Start();
    }
    /// <summary>
    /// The bounds are strict, so a point on an edge is outside. With LeftTop (100, 50) and
    /// RightBottom (140, 70), the point (120, 60) is inside, but (100, 60) and (120, 70) are not.
    /// </summary>
    public static Boolean PtInside(double x, double y, WPFObjects.ObjectWPF obj)
    {
      return x > obj.LeftTop.X && x < obj.RightTop.X && y > obj.LeftTop.Y && y < obj.RightBottom.Y;
    }
    /// <summary>
    /// The position is read before the old picture is destroyed, and only LeftTop carries over.
    /// Because from is passed by ref, the caller's variable gets the new picture, while any other
    /// reference still points to the destroyed one.
    /// </summary>
    public static void ChangePicture(ref WPFObjects.PictureWPF from, String to)
    {
      WPFObjects.PictureWPF oldPic = from;
      from = new WPFObjects.PictureWPF(oldPic.LeftTop, to);
      oldPic.Destroy();
    }
    /// <summary>
    /// Changes obj in place and returns it, so callers can set and cast in one line. Anything set
    /// afterwards wins, such as the rules menu's size 24.
    /// </summary>
    public static WPFObjects.ObjectWPF ApplyFontSettings(WPFObjects.ObjectWPF obj)
    {
      obj.FontName = "GranaPadano";
      obj.FontColor = WPFObjects.WPFObjects.ARGB(255, 255, 214, 0);
      obj.FontSize = 32;
      obj.TextAlignment = GraphWPF.Alignment.Center;
      return obj;
    }
    /// <summary>
    /// Does nothing when no level picture is up, so calling it before the first level, or twice in
    /// a row, has no effect. Otherwise it destroys every grid object in rows LowerIndex to
    /// UpperIndex and columns 0 to 26. It then swaps in a new levelGridArr, so walls and objects of
    /// the old level do not carry into the next. LAGD.Player is kept.
    /// </summary>
    public static void CloseLevel()
    {
      if (LAGD.LevelPic == null) return;
      LAGD.LevelPic.Destroy();
      LAGD.LevelPic = null;
      for (Int32 i = levelGridArr.LowerIndex; i <= levelGridArr.UpperIndex; i++)
        for (Int32 j = 0; j <= 26; j++)
          if (LAGD.Grid[i].NullBasedArray[j].GridObject != null) LAGD.Grid[i].NullBasedArray[j].GridObject.Destroy();
      LAGD.Grid = new levelGridArr();
    }
    public static void ChangeLevel(String lname)
    {
      // Must come first, because LoadLevel only adds to LAGD.Grid and never clears it.
      CloseLevel();
      LALoader loader = new LALoader("data/userdata.json");
      loader.SetValue<String>("$.current_level", lname);
      // Before the battle player exists, only the level name is written and hp and armor stay as
      // they are in the file. BattlePlayer reads both from this file when it is built, as
      // BattleTests shows.
      if (BattleProcessor.PlayerBattle != null)
      {
        loader.SetValue<Int32>("$.hp", BattleProcessor.PlayerBattle.GetHP);
        loader.SetValue<Int32>("$.armor", BattleProcessor.PlayerBattle.SetGetArmor);
      }
      loader.SaveFile();
      LoadLevel(lname);
    }
    public static void DrawMainMenu()
    {
      // All five buttons sit in one row at y 694. Continue, new game and rules go through the
      // handler, which holds a loader on data/userdata.json. About and exit call this class's
      // static methods directly.
      MainMenuButtons buttons = new MainMenuButtons(null, null, null, null, null);
      MainMenuHandler handler = new MainMenuHandler();
      handler.Buttons = buttons;
      handler.loader = new LALoader("data/userdata.json");
      handler.Buttons.b_continue = new LAButton(32, 694, "rect_menu_wide.png", "rect_menu_wide_click.png");
      handler.Buttons.b_continue.Text = "ПРОДОЛЖИТЬ";
      handler.Buttons.b_startNew = new LAButton(345, 694, "rect_menu_wide.png", "rect_menu_wide_click.png");
      handler.Buttons.b_startNew.Text = "НОВАЯ ИГРА";
      handler.Buttons.b_rules = new LAButton(656, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      handler.Buttons.b_rules.Text = "ПРАВИЛА";
      handler.Buttons.b_about = new LAButton(864, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      handler.Buttons.b_about.Text = "О ПРОЕКТЕ";
      handler.Buttons.b_exit = new LAButton(1072, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      handler.Buttons.b_exit.Text = "ВЫХОД";
      handler.delButtons = new ButtonDisposer(handler.HideMainMenuButtons);
      handler.Buttons.b_continue.OnClick += new ClickHandler(handler.ContinueGame);
      handler.Buttons.b_startNew.OnClick += new ClickHandler(handler.ConfirmStartNew);
      handler.Buttons.b_rules.OnClick += new ClickHandler(handler.ShowRulesMenu);
      handler.Buttons.b_about.OnClick += new ClickHandler(OpenAbout);
      handler.Buttons.b_exit.OnClick += new ClickHandler(ExitGame);
    }
    public static void DrawConfirmMenu(String text, ActionCallback confirm, ActionCallback cancel)
    {
      ConfirmMenuButtons buttons = new ConfirmMenuButtons(null, null, confirm, cancel);
      ConfirmMenu menu = new ConfirmMenu();
      menu.Buttons = buttons;
      menu.r_body = new WPFObjects.PictureWPF(384, 280, "img\\ui\\rect_confirm.png");
      menu.r_body.Text = text;
      menu.r_body = ApplyFontSettings(menu.r_body) as WPFObjects.PictureWPF;
      menu.Buttons.b_confirm = new LAButton(384, 424, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      menu.Buttons.b_confirm.Text = "ОК";
      menu.Buttons.b_cancel = new LAButton(656, 424, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      menu.Buttons.b_cancel.Text = "ОТМЕНА";
      menu.Buttons.b_confirm.OnClick += new ClickHandler(menu.OnConfirm);
      menu.Buttons.b_cancel.OnClick += new ClickHandler(menu.OnCancel);
    }
    public static String[] LoadSprite(String sname)
    {
      String[] result = new String[1];
      result[0] = "img/" + sname + ".png";
      return result;
    }
    public static String[] LoadSprites(String sname, Int32 count)
    {
      // Frames are numbered from 1, so ("enemy\Golem\hit", 3) gives img/enemy\Golem\hit1.png
      // through hit3.png. A count of 0 gives an empty array, and a negative count throws
      // OverflowException.
      String[] result = new String[count];
      for (Int32 i = 0; i < count; i++)
        result[i] = PABCSystem.PABCSystem.tp("img/" + sname, i + 1) + ".png";
      return result;
    }
    public static void LoadLevel(String lname)
    {
      LALoader loader = new LALoader("data/levels/LALevels.ldtk");
      // LAGD.TransPic must already exist. The player is unblocked only through the UnblockPlayer
      // callback given here.
      LAGD.TransPic.Show(UnblockPlayer);
      Int32 id = 0;
      // Compares ids 0 to last − 1 and stops on a match. With no match, id ends at last, so an
      // unknown name loads the final level. With three levels, last is 2: ids 0 and 1 are
      // compared, and otherwise id 2 is used.
      for (Int32 last = loader.GetValue<Newtonsoft.Json.Linq.JToken>("$.levels").Count() - 1; id < last; id++)
      {
        if (loader.GetValue<String>("$.levels[" + id + "].identifier") == lname)
          break;
      }
      Newtonsoft.Json.Linq.JToken entities = loader.GetValue<Newtonsoft.Json.Linq.JToken>("$.levels[" + id + "].layerInstances[0].entityInstances");
      if (LAGD.Player == null) LAGD.Player = new PlayerWorld(1, 1);
      for (Int32 i = 0; i < entities.Count(); i++)
      {
        // __grid gives the column, then the row, and the grid is indexed row first.
        Int32 x = (Int32)entities[i]["__grid"][0];
        Int32 y = (Int32)entities[i]["__grid"][1];
        levelGridRecord record = LAGD.Grid[y].NullBasedArray[x];
        if (entities[i]["__identifier"].ToString() == "Wall")
          record.CantGet = true;
        else if (entities[i]["__identifier"].ToString() == "SpawnPoint")
          LAGD.Player.SetPos(x, y);
        else if (entities[i]["__identifier"].ToString() == "MessageObject")
        {
          Newtonsoft.Json.Linq.JToken fieldInstances = entities[i]["fieldInstances"];
          // Field order matters: field 0 holds the message lines and field 1 a boolean. A JSON
          // false prints as "False" and makes the cell impassable.
          if (fieldInstances[1]["__value"].ToString() == "False") record.CantGet = true;
          record.GridObject = new MessageCell(fieldInstances[0]["__value"].ToObject<String[]>());
        }
        else if (entities[i]["__identifier"].ToString() == "NextLevel")
          record.GridObject = new NextLevelCell(entities[i]["fieldInstances"][0]["__value"].ToString());
        else if (entities[i]["__identifier"].ToString() == "EnemyPoint")
        {
          String[] enemies = entities[i]["fieldInstances"][0]["__value"].ToObject<String[]>();
          record.GridObject = new BattleCell(x, y, enemies);
        }
        else if (entities[i]["__identifier"].ToString() == "Armor")
          record.GridObject = new ArmorPickup(x, y);
        else if (entities[i]["__identifier"].ToString() == "Potion")
          record.GridObject = new PotionPickup(x, y);
        // Written back after the edits so they reach the grid whether levelGridRecord is a class
        // or a struct. An identifier not matched above writes the cell back unchanged.
        LAGD.Grid[y].NullBasedArray[x] = record;
      }
      LAGD.LevelPic = new WPFObjects.PictureWPF(0, 0, "data/levels/LALevels/png/" + lname + ".png");
      LAGD.LevelPic.ToBack();
      // Made only once. Its hp and armor come from the userdata.json that ChangeLevel has just
      // saved.
      if (BattleProcessor.PlayerBattle == null) BattleProcessor.PlayerBattle = new BattlePlayer();
    }
    public static void UnblockPlayer()
    {
      LAGD.Player.isBlocked = false;
    }
    public static void DrawRulesMenu()
    {
      RulesMenuButtons buttons = new RulesMenuButtons(null, null, null);
      buttons.b_prev = new LAButton(309, 598, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      buttons.b_prev.Text = "ПРЕДЫДУЩИЙ";
      buttons.b_back = new LAButton(581, 598, "rect_menu_rules_short.png", "rect_menu_rules_short_click.png");
      buttons.b_back.Text = "В МЕНЮ";
      buttons.b_next = new LAButton(731, 598, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      buttons.b_next.Text = "СЛЕДУЮЩИЙ";
      buttons.r_body = new WPFObjects.PictureWPF(309, 180, "img\\ui\\rect_rules.png");
      buttons.r_body = ApplyFontSettings(buttons.r_body) as WPFObjects.PictureWPF;
      // Set after ApplyFontSettings, which sets 32, so the pages use 24.
      buttons.r_body.FontSize = 24;
      buttons.pages = new String[] {
        "Ходите клавишами W A S D или стрелками. Клавиша E читает табличку перед вами или ведёт на выход с уровня. ПРОБЕЛ - продолжить.",
        "Броня снимает 10 урона с каждого удара, но хотя бы 1 урон проходит всегда. Зелье восстанавливает 10 HP, но не больше 20.",
        "В бою щёлкните по врагу, затем нажмите АТАКА или ПОБЕГ, чтобы сбежать. Ходы приходят по ловкости. Пока на уровне остались враги, выход закрыт.",
        "Проигранный бой возвращает в меню, а ПРОДОЛЖИТЬ начинает уровень заново."
      };
      buttons.ShowPage();
      buttons.b_prev.OnClick += new ClickHandler(buttons.PrevPage);
      buttons.b_next.OnClick += new ClickHandler(buttons.NextPage);
      buttons.b_back.OnClick += new ClickHandler(buttons.ReturnToMainMenu);
    }
    public static void OpenAbout( )
    {
      LAGD.TransPic.Show("Little Adventure\nнебольшая ролевая игра: уровни, таблички, броня, зелья и пошаговые бои со скелетами, деревьями и големом", 3000);
    }
    public static void ExitGame( )
    {
      PABCSystem.PABCSystem.Writeln("Игра закрыта!");
      PABCSystem.PABCSystem.Halt();
    }
    public static void StartGame()
    {
      WPFObjects.WPFObjects.Window.Caption = "Little Adventure";
      WPFObjects.WPFObjects.Window.IsFixedSize = true;
      WPFObjects.WPFObjects.Window.SetSize(1296, 768);
      WPFObjects.WPFObjects.Window.CenterOnScreen();
      LAGD.BgPic = new WPFObjects.PictureWPF(0, 0, "img\\MainMenuField1.png");
      // Each is made only when missing, so a repeat call reuses them. LoadLevel and Program.OnKey
      // use them, so both need this call to have run first.
      if (LAGD.TransPic == null) LAGD.TransPic = new TransitionPic();
      if (LAGD.DialogHandler == null) LAGD.DialogHandler = new DialogHandler();
      DrawMainMenu();
    }
  }
  public class LAEngineAttribute : System.Attribute
  {
  }
}

namespace LAEngine_implementation______
{
  [LAEngineImplementationAttribute]
  public class LAEngine_implementation______
  {
  }
  public class LAEngineImplementationAttribute : System.Attribute
  {
  }
}
