/*
 * Runs turn-based combat, the dialog box and usable cells. While combat runs, CheckBattleState
 * adds each living entity's agility to its action points; those reaching 10 are queued enemies
 * first, then the player, and Stoptimer pauses the check while ProcessAttack's ActionTicker walks
 * the queue on ProcessTimer. An enemy entry attacks at once, while a player entry sets
 * isPlayerTurn and holds the ticker until OnAttackClicked clears it. EndBattle stops both timers
 * and, after a delay, BattleResult.FinishBattle shows the outcome and destroys the battle UI. All
 * battle state is shared through BattleProcessor's static fields, and EnemyList and PlayerBattle
 * must be set before StartBattle reads them.
 */
using System.Collections.Generic;
using static LAEngine.LAEngine;

namespace LAEngine
{
    /// <summary>
    /// Common base for enemies and the battle player; the virtual combat methods are empty here and
    /// overridden by subclasses.
    /// </summary>
    public class BattleEntity : IBattleEntity
    {
        internal int hp;
        internal int attackDmg;
        internal int agility;
        internal int actionPoint;
        internal int delay;
        internal bool isDeath = false;

        /// <summary>
        /// Adds agility to actionPoint and grants at most one action per call once 10 is reached,
        /// keeping the remainder. Example with agility 3: 3, 6, 9, then 12 acts and leaves 2. Dead
        /// entities never act.
        /// </summary>
        public bool AddAction()
        {
            bool isAction = false;
            if (isDeath) 
                return isAction;
            this.actionPoint += this.agility;
            if (actionPoint >= 10)
            {
                actionPoint -= 10;
                isAction = true;
            }
            return isAction;
        }

        public virtual void Destroy()
        {

        }

        public virtual void Damage(int Dmg)
        {

        }

        public virtual void Attack()
        {

        }

        public int GetDelay
        {
            get { return delay; }
        }

        public bool GetDeath
        {
            get { return isDeath; }
        }
    }

    /// <summary>
    /// Stores the given list reference as is; the parameterless constructor leaves ActionList null.
    /// </summary>
    public class BattleActions
    {
        public List<IBattleEntity> ActionList;
        public BattleActions(List<IBattleEntity> _ActionList)
        {
            ActionList = _ActionList;
        }

        protected internal BattleActions()
        {

        }
    }

    /// <summary>
    /// Walks one queued round, one entry per ProcessTimer tick; Index is the next entry to handle.
    /// </summary>
    public class ActionTicker
    {
        public BattleActions Actions;

        public int Index;
        public void OnTick()
        {
            // While the player is choosing an attack the tick does nothing, so Index stays put
            // until OnAttackClicked clears the flag.
            if (BattleProcessor.isPlayerTurn)
            {
                return;
            }

            // End of the round: stopping the timer and clearing Stoptimer lets CheckBattleState
            // build the next queue.
            if (Index == Actions.ActionList.Count)
            {
                BattleProcessor.ProcessTimer.Stop();
                BattleProcessor.Stoptimer = false;
                return;
            }
            // The current entity's delay becomes the wait before the next tick, e.g. 2000 after an
            // enemy attack and 250 after the player entry.
            BattleProcessor.ProcessTimer.Interval = Actions.ActionList[Index].GetDelay;
            if (Actions.ActionList[Index] is IBattlePlayer)
            {
                BattleProcessor.isPlayerTurn = true;
                BattleProcessor.TurnRect.Text = "ВАШ ХОД";
                Index++;
            }
            else
            {
                BattleProcessor.TurnRect.Text = "ХОД ПРОТИВНИКА";
                Actions.ActionList[Index].Attack();
                Index++;

            }
        }
    }

    /// <summary>
    /// Carries the outcome string that EndBattle passes in and performs the delayed end-of-battle
    /// work.
    /// </summary>
    public class BattleResult
    {
        public string Res;

        public void ValidateResult()
        {
            if (string.IsNullOrEmpty(Res))
                Res = "";
        }

        public BattleResult(string _Res)
        {
            ValidateResult();
            Res = _Res;
        }
        public void RestorePlayerControl() => LAGD.Player.isBlocked = false;

        /// <summary>
        /// Used after a loss: closes the level, unhooks and destroys the player, shows the
        /// background again and returns to the main menu.
        /// </summary>
        public void ExitToMenu()
        {
            LAEngine.CloseLevel();
            LAGD.Player.OnEnterBattleEvent = null;
            LAGD.Player.Destroy();
            LAGD.Player = null;
            LAGD.BgPic.Visible = true;
            BattleProcessor.PlayerBattle = null;

            LAEngine.DrawMainMenu();
        }
        public void ResumeAfterRun() => LAGD.Player.isBlocked = false;


        /// <summary>
        /// Only "Win", "Lose" and "Run" show a transition, each running its callback after it; any
        /// other string skips straight to the teardown below.
        /// </summary>
        public void FinishBattle()
        {
            if (Res == "Win")
            {
                LAGD.TransPic.Show("ПОБЕДА", 1000, RestorePlayerControl);
            }
            else if (Res == "Lose")
            {
                LAGD.TransPic.Show("ПОРАЖЕНИЕ", 1000, ExitToMenu);
            }
            else if (Res == "Run")
            {
                LAGD.TransPic.Show("ВЫ СБЕЖАЛИ", 1000, ResumeAfterRun);
            }


            // Teardown runs right after the transition starts, whatever the outcome; clearing the
            // list, event, selection and counter leaves BattleProcessor ready for the next
            // StartBattle.
            BattleProcessor.b_attack.Destroy();
            BattleProcessor.b_run.Destroy();
            BattleProcessor.BattleEnemyPanel.Destroy();
            BattleProcessor.PlayerDamagePanel.Destroy();
            BattleProcessor.PlayerArmorPanel.Destroy();
            BattleProcessor.PlayerHPPanel.Destroy();
            BattleProcessor.TurnRect.Destroy();
            foreach (IEnemy enemy in BattleProcessor.EnemyList)
            {
                enemy.Destroy();
            }
            BattleProcessor.EnemyList.Clear();
            BattleProcessor.OnBattleEndEvent = null;
            BattleProcessor.SelectedEnemy = null;
            BattleProcessor.enemyCount = 0;
            LAGD.CombatPic.Destroy();
        }

        protected internal BattleResult()
        {
            ValidateResult();
        }
    }

    public class BattleProcessor
    {
        /// <summary>
        /// Created anew by each ProcessAttack call, so it stays null until the first round is
        /// queued.
        /// </summary>
        internal static Timers.Timer ProcessTimer;       
        /// <summary>
        /// Set while a queued round is being played, so CheckBattleState neither adds action points
        /// nor queues another round meanwhile.
        /// </summary>
        internal static bool Stoptimer = false;
        internal static bool isPlayerTurn = false;

        // Элементы боевого меню
        internal static LAButton b_attack, b_run;

        internal static WPFObjects.PictureWPF BattleEnemyPanel;
        internal static WPFObjects.PictureWPF PlayerDamagePanel;
        internal static WPFObjects.PictureWPF PlayerArmorPanel;
        internal static WPFObjects.PictureWPF PlayerHPPanel;
        internal static WPFObjects.PictureWPF TurnRect;

        public static Timers.Timer CombatTimer;
        public static List<IEnemy> EnemyList;
        public static IBattlePlayer PlayerBattle;
        public static IEnemy SelectedEnemy;
        public static OnBattleEndDelegate OnBattleEndEvent;
        public static int enemyCount = 0;

        /// <summary>
        /// Index starts at 0 and the first tick comes after an interval of 100; later intervals
        /// follow each entity's delay.
        /// </summary>
        internal static void ProcessAttack(List<IBattleEntity> ActionList)
        {            
            BattleActions actions = new BattleActions(ActionList);
            ActionTicker ticker = new ActionTicker { Actions = actions, Index = 0 };
            ProcessTimer = new Timers.Timer(100, ticker.OnTick);           
            ProcessTimer.Start();
        }

        /// <summary>
        /// Called for a win, a loss (from BattlePlayer.Death) or a run; battle UI stays on screen
        /// until the delayed FinishBattle.
        /// </summary>
        public static void EndBattle(string Res)
        {

            BattleResult result = new BattleResult(Res);
            
            b_attack.isActive = false;
            b_run.isActive = false;
           
            CombatTimer.Stop();

            // The null check covers a battle that ends before any round was queued.
            ProcessTimer?.Stop();           

            Stoptimer = false;
            PlayerStep = false;
            // The object in the player's grid cell, read as row GetY and column GetX, is removed
            // on a win or loss but kept after a run.
            if (result.Res != "Run")
            {
                LAGD.Grid[LAGD.Player.GetY].NullBasedArray[LAGD.Player.GetX].GridObject.Destroy();
                LAGD.Grid[LAGD.Player.GetY].NullBasedArray[LAGD.Player.GetX].GridObject = null;
            }
            // The delay gives running animations time to play before the result transition and
            // teardown.
            DelayAction(1250, result.FinishBattle);
        }

        /// <summary>
        /// Builds the battle buttons, turn label, enemy name panel and the player's HP, armor and
        /// damage panels, then creates CombatTimer with CheckBattleState as its handler.
        /// </summary>
        public static void StartBattle()
        {
            b_attack = new LAButton(167, 692, "rect_button_battle.png", "rect_button_battle_click.png");
            b_attack.Text = "АТАКА";
            b_attack.OnClick += OnAttackClicked;

            b_run = new LAButton(656, 692, "rect_button_battle.png", "rect_button_battle_click.png");
            b_run.Text = "ПОБЕГ";
            b_run.OnClick += OnRunClicked;

            TurnRect = new WPFObjects.PictureWPF(327, 572, "img\\ui\\rect_battle_turn.png");
            TurnRect = ApplyFontSettings(TurnRect) as WPFObjects.PictureWPF;
            TurnRect.FontSize = 28;

            BattleEnemyPanel = new WPFObjects.PictureWPF(167, 616, "img\\ui\\rect_panel_battle.png");
            BattleEnemyPanel = ApplyFontSettings(BattleEnemyPanel) as WPFObjects.PictureWPF;
            // Each name is followed by "  |  ", five characters.
            foreach (IEnemy enemy in EnemyList)
            {
                BattleEnemyPanel.Text += enemy.GetName + "  |  ";
            }
            // Copy takes a 1-based start, so this keeps all but the last five characters, the
            // trailing separator: "A  |  B  |  " becomes "A  |  B".
            BattleEnemyPanel.Text = PABCSystem.PABCSystem.Copy(BattleEnemyPanel.Text, 1, BattleEnemyPanel.Text.Length - 5);

            PlayerHPPanel = new WPFObjects.PictureWPF(167, 572, "img\\ui\\hp_bar.png");
            PlayerArmorPanel = new WPFObjects.PictureWPF(936, 572, "img\\ui\\rect_battle_mini.png");
            PlayerDamagePanel = new WPFObjects.PictureWPF(1041, 572,  "img\\ui\\rect_battle_mini.png");

            WPFObjects.PictureWPF pc = new WPFObjects.PictureWPF(0, 0, "img\\ui\\icon_hp.png");
            PlayerHPPanel.AddChild(pc, GraphWPF.Alignment.LeftTop);
            PlayerHPPanel = ApplyFontSettings(PlayerHPPanel) as WPFObjects.PictureWPF;
            PlayerHPPanel.Text = PABCSystem.PABCSystem.tp(PlayerBattle.GetHP + "/", PlayerBattle.GetMaxHP);

            pc = new WPFObjects.PictureWPF(0, 0, "img\\ui\\icon_armor.png");
            PlayerArmorPanel.AddChild(pc, GraphWPF.Alignment.LeftTop);
            PlayerArmorPanel = ApplyFontSettings(PlayerArmorPanel) as WPFObjects.PictureWPF;
            PlayerArmorPanel.Text = PlayerBattle.SetGetArmor.ToString();

            pc = new WPFObjects.PictureWPF(0, 0, "img\\ui\\icon_damage.png");
            PlayerDamagePanel.AddChild(pc, GraphWPF.Alignment.LeftTop);                        
            PlayerDamagePanel = ApplyFontSettings(PlayerDamagePanel) as WPFObjects.PictureWPF;
            PlayerDamagePanel.Text = PlayerBattle.GetDamage.ToString();

            

            CombatTimer = new Timers.Timer(250, CheckBattleState);
        }


        /// <summary>
        /// Wraps isPlayerTurn; EndBattle clears the turn through it.
        /// </summary>
        public static bool PlayerStep
        {
            get { return isPlayerTurn; }
            set { isPlayerTurn = value; }
        }

        public static Timers.Timer ProcessTimerItem
        {
            get { return ProcessTimer; }
            set { ProcessTimer = value; }
        }

        public static LAButton AttackButton
        {
            get { return b_attack; }
            set { b_attack = value; }
        }

        public static LAButton RunButton
        {
            get { return b_run; }
            set { b_run = value; }
        }

        public static bool StopTimer
        {
            get { return Stoptimer; }
            set { Stoptimer = value; }
        }

        public static WPFObjects.PictureWPF TurnRectPanel
        {
            get { return TurnRect; }
            set { TurnRect = value; }
        }

        public static WPFObjects.PictureWPF EnemyPanel
        {
            get { return BattleEnemyPanel; }
            set { BattleEnemyPanel = value; }
        }

        public static WPFObjects.PictureWPF PlayerHpPanelProperty
        {
            get { return PlayerHPPanel; }
            set { PlayerHPPanel = value; }
        }

        public static WPFObjects.PictureWPF ArmorPanelProperty
        {
            get { return PlayerArmorPanel; }
            set { PlayerArmorPanel = value; }
        }

        public static WPFObjects.PictureWPF DamagePanelProperty
        {
            get { return PlayerDamagePanel; }
            set { PlayerDamagePanel = value; }
        }

        /// <summary>
        /// Acts only on the player's turn with a target chosen; clearing isPlayerTurn first lets
        /// ActionTicker move to the next entry on its next tick.
        /// </summary>
        public static void OnAttackClicked()
        {
            if (isPlayerTurn && SelectedEnemy != null)
            {
                isPlayerTurn = false;
                PlayerBattle.Attack();
                // Deselect works on SelectedEnemy, so the target loses its circle and lock even if
                // this attack killed it.
                SelectedEnemy.Deselect();
            }
        }

        /// <summary>
        /// Running is allowed at any moment, even during an enemy's turn.
        /// </summary>
        public static void OnRunClicked()
        {
            b_run.isActive = false;
            EndBattle("Run");
        }

        /// <summary>
        /// Handler for CombatTimer; a win is declared as soon as enemyCount drops to 0, before any
        /// points are added.
        /// </summary>
        public static void CheckBattleState()
        {
            if (Stoptimer)
            {
                return;
            }
            if (enemyCount <= 0)
            {
                EndBattle("Win");
                return;
            }
            // Enemies are queued before the player, so in a round where both act the player's turn
            // comes last.
            List<IBattleEntity> ActionList = new List<IBattleEntity>();
            foreach (IEnemy enemy in EnemyList)
            {
                if (enemy.AddAction())
                    ActionList.Add(enemy);
            }
            if (PlayerBattle.AddAction())
                ActionList.Add(PlayerBattle);
            if (ActionList.Count > 0)
            {
                // Raising Stoptimer before starting the ticker keeps later CombatTimer ticks from
                // queuing a second round.
                Stoptimer = true;             
                ProcessAttack(ActionList);            
            }
           

        }
    }

    /// <summary>
    /// Base for battle enemies. Each construction raises enemyCount and subscribes to mouse clicks
    /// and OnBattleEndEvent; Death lowers the count and unsubscribes from clicks.
    /// </summary>
    public class Enemy : BattleEntity, IEnemy
    {
        public string GetName
        {
            get { return name; }
        }

        public void ValidateName()
        {
            if (string.IsNullOrEmpty(name))
                name = "";
        }

        /// <summary>
        /// Selects on a left click inside the sprite; LockThis blocks clicks on the enemy that is
        /// already selected.
        /// </summary>
        internal void OnClick(double x, double y, int mousebutton)
    {
        if (Sprite != null && mousebutton == 1 & Sprite.PtInside(x, y) && !LockThis)
        {
            Select();
        }
    }

    /// <summary>
    /// The Death animation has no finish callback, so the sprite stays on its last frame until
    /// Destroy.
    /// </summary>
    internal void Death()
    {
        isDeath = true;
        BattleProcessor.enemyCount--;
        WPFObjects.WPFObjects.OnMouseDown -= OnClick;
        Sprite.PlayAnim("Death");

    }

    internal LSprite Sprite;
        internal string name = "";
        internal bool LockThis;
        internal WPFObjects.PictureWPF CirclePic;
        internal WPFObjects.PictureWPF ShadowPic;

        internal WPFObjects.PictureWPF GetCircle()
    {
        return CirclePic;
    }


        /// <summary>
        /// The base constructor runs before the subclass creates Sprite, which is why OnClick
        /// checks Sprite for null.
        /// </summary>
        public Enemy(int x, int y)
    {
        ValidateName();
        BattleProcessor.OnBattleEndEvent += HandleBattleEnd;
        BattleProcessor.enemyCount ++;
        WPFObjects.WPFObjects.OnMouseDown += OnClick;
    }

    /// <summary>
    /// Needs Sprite to exist; both pictures sit 65 left of the sprite, the shadow lifted by yOffset
    /// and the circle by 45, and the circle stays hidden until Select.
    /// </summary>
    public void CreateCircleShadowPics(int yOffset)
    {
        ShadowPic = new WPFObjects.PictureWPF(Sprite.Pos.X - 65, Sprite.Pos.Y + Sprite.Height / 2 - yOffset, "img\\enemy\\shadow.png");
        CirclePic = new WPFObjects.PictureWPF(Sprite.Pos.X - 65, Sprite.Pos.Y + Sprite.Height / 2 - 45, "img\\enemy\\circle.png");
        CirclePic.Visible = false;

    }

    /// <summary>
    /// Only one enemy is selected at a time: the previous one is deselected before this one shows
    /// its circle and locks.
    /// </summary>
    public void Select()
    {
        if (BattleProcessor.SelectedEnemy != null)
            BattleProcessor.SelectedEnemy.Deselect();
        CirclePic.Visible = true;
        LockThis = true;
        BattleProcessor.SelectedEnemy = this;
    }

    /// <summary>
    /// Works on BattleProcessor.SelectedEnemy rather than this instance, so it requires a current
    /// selection; Select and OnAttackClicked call it only when one exists.
    /// </summary>
    public void Deselect()
    {
        BattleProcessor.SelectedEnemy.GetCirclePic.Visible = false;
        BattleProcessor.SelectedEnemy.SetLockThis = false;
        BattleProcessor.SelectedEnemy = null;
    }

    /// <summary>
    /// Dead enemies, or a player already at 0 HP, skip the attack.
    /// </summary>
    public override void Attack()
    {
        if (isDeath || BattleProcessor.PlayerBattle.GetHP <= 0)
        {
            return;
        }
        BattleProcessor.PlayerBattle.Damage(attackDmg);
        Sprite.PlayAnim("Attack");
    }

    /// <summary>
    /// Example with the skeleton's 9 HP and the player's 8 damage: the first hit leaves 1 and plays
    /// Hit, the second reaches -7 and calls Death.
    /// </summary>
    public override void Damage(int Dmg)
    {
        hp -= Dmg;
        if (hp <= 0)
            Death();
        else
            Sprite.PlayAnim("Hit");
    }

    /// <summary>
    /// Releases the mouse handler and every picture; HandleBattleEnd routes OnBattleEndEvent here.
    /// </summary>
    public override void Destroy()
    {
        WPFObjects.WPFObjects.OnMouseDown -= OnClick;
        if (Sprite != null)
            Sprite.Destroy();
        Sprite = null;
        if (ShadowPic != null)
            ShadowPic.Destroy();
        ShadowPic = null;
        if (CirclePic != null)
            CirclePic.Destroy();
        CirclePic = null;
    }

    public WPFObjects.PictureWPF GetCirclePic
    {
        get { return GetCircle(); }
    }

    public bool SetLockThis
    {
        set { LockThis = value; }
    }

    protected internal Enemy()
    {
        ValidateName();
    }

    protected internal void HandleBattleEnd() => Destroy();
}

/// <summary>
/// Stats: 9 HP, 5 damage, agility 3, so it acts on every fourth combat tick at first.
/// </summary>
public class SkeletonEnemy : Enemy
    {
        public SkeletonEnemy(int x, int y) : base(x, y)
        {
            this.name = "СКЕЛЕТОН";
            this.hp = 9;
            this.attackDmg = 5;
            this.agility = 3;
            this.delay = 2000;
            Sprite = new LSprite(x, y, "Idle", 
                LAEngine.LoadSprites("enemy\\Skeleton\\idle", 6));
            Sprite.AddAnim("Hit", 
                LAEngine.LoadSprites("enemy\\Skeleton\\hit", 4), 
                160,false, ResetHitAnimation);
            Sprite.AddAnim("Attack",
                LAEngine.LoadSprites("enemy\\Skeleton\\attack", 10),
                160, false, ResetAttackAnimation);
            Sprite.AddAnim("Death",
                LAEngine.LoadSprites("enemy\\Skeleton\\death", 5),
                160, false, null);
            Sprite.PlayAnim("Idle");
            CreateCircleShadowPics(40);
        }

    protected internal SkeletonEnemy()
    {

    }

    /// <summary>
    /// Hit and Attack are one-shot animations whose callbacks return the sprite to Idle.
    /// </summary>
    protected internal void ResetHitAnimation() => Sprite.PlayAnim("Idle");

    protected internal void ResetAttackAnimation() => Sprite.PlayAnim("Idle");

}

/// <summary>
/// Stats: 15 HP, 4 damage, agility 2, so it acts on every fifth combat tick.
/// </summary>
public class TreeEnemy : Enemy
    {
        public TreeEnemy(int x, int y) : base(x, y)
        {
            this.name = "ДРЕВО";
            this.hp = 15;
            this.attackDmg = 4;
            this.agility = 2;
            this.delay = 2000;
            Sprite = new LSprite(x, y, "Idle",
                LAEngine.LoadSprites("enemy\\Sprout\\idle", 4));
            Sprite.AddAnim("Hit", 
                LAEngine.LoadSprites("enemy\\Sprout\\hit", 5),
                160, false, ResetTreeHitAnimation);
            Sprite.AddAnim("Attack", 
                LAEngine.LoadSprites("enemy\\Sprout\\attack", 6),
                160, false, ResetTreeAttackAnimation);
            Sprite.AddAnim("Death", 
                LAEngine.LoadSprites("enemy\\Sprout\\death", 8),
                160, false, null);
            Sprite.PlayAnim("Idle");
            CreateCircleShadowPics(45);
        }

        protected internal TreeEnemy()
        {

        }
        protected internal void ResetTreeHitAnimation() => Sprite.PlayAnim("Idle");

        protected internal void ResetTreeAttackAnimation() => Sprite.PlayAnim("Idle");
    }

    /// <summary>
    /// Stats: 30 HP, 10 damage, agility 8; points run 8, 16 acts leaving 6, then 14 acts leaving 4,
    /// so it acts on most ticks.
    /// </summary>
    public class GolemEnemy : Enemy
    {
    public GolemEnemy(int x, int y) : base(x, y)
        {
            this.name = "ГОЛЕМ <БОСС>";
            this.hp = 30;
            this.attackDmg = 10;
            this.agility = 8;
            this.delay = 2000;
            Sprite = new LSprite(x, y, "Idle",
                LAEngine.LoadSprites("enemy\\Golem\\idle", 6));
            Sprite.AddAnim("Hit",
                LAEngine.LoadSprites("enemy\\Golem\\hit", 4),
                160, false, ResetGolemHitAnimation);
            Sprite.AddAnim("Attack",
                LAEngine.LoadSprites("enemy\\Golem\\attack", 8),
                160, false, ResetGolemAttackAnimation);
            Sprite.AddAnim("Death",
                LAEngine.LoadSprites("enemy\\Golem\\death", 10),
                160, false, null);
            Sprite.PlayAnim("Idle");
            CreateCircleShadowPics(45);
        }

        protected internal GolemEnemy()
        {

        }

    protected internal void ResetGolemHitAnimation() => Sprite.PlayAnim("Idle");

    protected internal void ResetGolemAttackAnimation() => Sprite.PlayAnim("Idle");

}

    /// <summary>
    /// The player's battle side; its HP and armor come from saved user data, while max HP, damage,
    /// agility and delay are fixed here.
    /// </summary>
    public class BattlePlayer : BattleEntity, IBattlePlayer
    {
        internal int max_hp;
        internal int armor;
        // Вызывается при проигрыше
        internal void Death()
        {

            // After a loss the battle ends through EndBattle with "Lose", which later leads to
            // ExitToMenu.
            PABCSystem.PABCSystem.Writeln("Игрок проиграл");
            // Завершение боя
            BattleProcessor.EndBattle("Lose");
        }

        public BattlePlayer()
        {
            // Reads hp and armor from data/userdata.json with the JSONPath keys "$.hp" and
            // "$.armor"; the loaded hp is used as is, and only AddHP caps HP at max_hp.
            LALoader jsonItem = new LALoader("data/userdata.json");
            this.max_hp = 20;
            this.hp = jsonItem.GetValue<int>("$.hp");
            this.armor = jsonItem.GetValue<int>("$.armor");
            this.attackDmg = 8;
            this.agility = 5;
            this.delay = 250;

        }

        // Нанесение урона
        public override void Attack()
        {
            // With no target selected the attack does nothing.
            if (BattleProcessor.SelectedEnemy == null)
                return;
            BattleProcessor.SelectedEnemy.Damage(attackDmg);
        }

        /// <summary>
        /// Лечение
        /// </summary>
        public void AddHP(int val)
        {
            // Example at 18 of 20 HP: healing 5 gives 23, capped to 20.
            hp += val;
            if (hp > max_hp)
                hp = max_hp;
        }

        // Получить урон
        public override void Damage(int Dmg)
        {
            // Armor reduces each hit but never below 1 damage: 5 against armor 3 deals 2, and 10
            // against armor 12 deals 1.
            Dmg -= armor;
            if (Dmg <= 0)
                Dmg = 1;           

            hp -= Dmg;
            if (hp <= 0)
            {
                // HP is clamped at 0 and the panel updated before Death, so the final display
                // reads 0.
                hp = 0;
                BattleProcessor.PlayerHPPanel.Text = PABCSystem.PABCSystem.tp(hp + "/", max_hp);
                this.Death();
            }
            else
                BattleProcessor.PlayerHPPanel.Text = PABCSystem.PABCSystem.tp(hp + "/", max_hp);               
        }

        public int GetHP
        {
            get { return hp; }

        }

        public int GetMaxHP
        {
            get { return max_hp; }
        }

        public int GetDamage
        {
            get { return attackDmg; }
        }

        public int SetGetArmor
        {
            get { return armor; }
            set { armor = value; }
        }

    }


    /// <summary>
    /// Shows a list of messages in one box, typing each one character by character; NextMessage
    /// either finishes the current line at once or moves to the next.
    /// </summary>
    public class DialogHandler : IDialogHandler
    {
        internal string[] messages;
        /// <summary>
        /// messageNum is the index of the shown message; messageCount is the 1-based position of
        /// the next character to type.
        /// </summary>
        internal int messageNum;
        internal int messageCount;

        internal Timers.Timer messageTimer;
        internal WPFObjects.PictureWPF dialogRect;
        internal bool isDialogue = false;

        /// <summary>
        /// Releases the player's SetUsing flag that StartDialog set, and hides the box.
        /// </summary>
        internal void EndDialogue()
        {
            LAGD.Player.SetUsing = false;
            dialogRect.Visible = false;
            messageTimer.Stop();
            isDialogue = false;
        }

        /// <summary>
        /// The box is built through Redraw; the timer created here calls TypeNextCharacter every
        /// 16.
        /// </summary>
        public DialogHandler()
        {
            if (dialogRect == null)
                WPFObjects.WPFObjects.Redraw(CreateDialogRect);
            messageTimer = new Timers.Timer(16, TypeNextCharacter);
        }
        public void StartDialog(string[] messages)
        {
            dialogRect.ToFront();

            // Starting at -1 lets the increment in NextMessage land on the first message.
            messageNum = -1;
            messageCount = 1;
            this.messages = messages;
            dialogRect.Visible = true;
            LAGD.Player.SetUsing = true;
            isDialogue = true;
            NextMessage();
        }

        /// <summary>
        /// Returns false only when no dialog is running; otherwise it always handles the request
        /// and returns true.
        /// </summary>
        public bool NextMessage()
        {
            if (!isDialogue)
                return false;
            // A running timer means the message is still being typed, so the full text is shown at
            // once instead of advancing.
            if (messageTimer.Enabled)
            {
                messageTimer.Stop();
                dialogRect.Text = messages[messageNum];
            }
            else
            {
                // Passing the last message ends the dialog and releases the player.
                messageNum++;
                if (messageNum == messages.Length)
                {                   
                    EndDialogue();
                }
                else
                {
                    messageCount = 1;
                    dialogRect.Text = "";
                    messageTimer.Start();
                }
            }
            return true;
        }

        public WPFObjects.PictureWPF DialogRectProperty
        {
            get { return dialogRect; }
            set { dialogRect = value; }
        }

        public Timers.Timer MessageTimerProperty
        {
            get { return messageTimer; }
            set { messageTimer = value; }
        }

        public void CreateDialogRect()
        {
            dialogRect = new WPFObjects.PictureWPF(0, 640, "img\\ui\\rect_game_big.png");
            dialogRect = ApplyFontSettings(dialogRect) as WPFObjects.PictureWPF;
            dialogRect.FontSize = 24;
            dialogRect.Visible = false;
        }

        /// <summary>
        /// Example with "Hi": the first tick appends 'H' and raises the count to 2; the second
        /// appends 'i', sees the count equal the length and stops the timer.
        /// </summary>
        public void TypeNextCharacter()
        {
            dialogRect.Text += messages[messageNum][messageCount - 1];
            if (messageCount == messages[messageNum].Length)
                messageTimer.Stop();
            messageCount++;
        }
    }


    /// <summary>
    /// Base for usable cells; both methods do nothing until overridden.
    /// </summary>
    public class UseObject : IUseObject
    {

        public virtual void Use() 
        {

        }
        public virtual void Destroy() 
        { 
            
        }

    }

    public class MessageCell : UseObject
    {
        internal string[] messages;

        public MessageCell(string[] messages)
        {
            this.messages = messages;
        }

        /// <summary>
        /// With no dialog handler assigned, using the cell does nothing.
        /// </summary>
        public override void Use()
        {
            if (LAGD.DialogHandler != null)
                LAGD.DialogHandler.StartDialog(messages);
        }

        protected internal MessageCell()
        {

        }
    }
}
