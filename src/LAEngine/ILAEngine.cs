/*
 * Declares the callback delegates and the contracts of the engine's game layer: battle entities,
 * with players and enemies extending one shared damage-and-attack base, a dialog handler, the
 * player in the world, transition pictures and usable objects. Only signatures appear here, so any
 * behaviour and any required call order come from the implementing classes.
 */
using System;

using WPFObjects;

namespace LAEngine
{
  public delegate void ClickHandler();
  public delegate void ActionCallback();
  public delegate void ButtonDisposer();
  public delegate void OnBattleEndDelegate();
  public interface IBattleEntity
  {
    void Destroy();
    void Damage(Int32 Dmg);
    void Attack();
    Boolean AddAction();
    Int32 GetDelay { get; }
    Boolean GetDeath { get; }
  }
  public interface IBattlePlayer: IBattleEntity
  {
    void AddHP(Int32 val);
    Int32 GetHP { get; }
    Int32 GetMaxHP { get; }
    Int32 GetDamage { get; }
    Int32 SetGetArmor { get; set; }
  }
  public interface IDialogHandler
  {
    void StartDialog(String[] messages);
    Boolean NextMessage();
  }
  public interface IEnemy: IBattleEntity
  {
    void Select();
    void Deselect();
    String GetName { get; }
    WPFObjects.PictureWPF GetCirclePic { get; }
    Boolean SetLockThis { set; }
  }
  public interface IPlayerWorld
  {
    void SetPos(Int32 x, Int32 y);
    void MoveOn(Int32 x, Int32 y, String dir);
    void UseGrid();
    void Destroy();
    Action OnMoveEvent { get; set; }
    Action OnEnterBattleEvent { get; set; }
    Int32 GetX { get; }
    Int32 GetY { get; }
    Boolean isBlocked { get; set; }
    Boolean SetUsing { set; }
  }
  public interface ITransitionPic
  {
    void Show(Action p = null, Int32 delay = -1);
    /// <summary>
    /// The two Show overloads take their parameters in different orders, so a call that passes only
    /// an Action or only a String is resolved by the argument's type.
    /// </summary>
    void Show(String message, Int32 delay = -1, Action p = null);
    void Hide();
    void ToFront();
    Boolean CanHide { get; }
  }
  public interface IUseObject
  {
    void Use();
    void Destroy();
  }
}
