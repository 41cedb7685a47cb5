/*
 * Grid cell that starts a fixed enemy encounter when the player steps onto it. The constructor
 * creates a hidden blue-fire sprite, increments the static live-cell count and subscribes to the
 * player's move and battle-entry events. After each move, CheckPlayerDistance shows the sprite
 * when the player is close. When the player stands on the exact cell, it blocks the player, fills
 * BattleProcessor.EnemyList and starts the battle. Destroy decrements the count, disables further
 * checks and removes both subscriptions.
 */
using System;
using System.Windows;
using WPFObjects;
using LAEngine;

namespace LAEngine
{
	public class BattleCell : UseObject
	{
		string[] EnemyOnPoint;
		int x;
		int y;
		bool isCompleted;
		bool isInBattle;
		public LSprite ePointAnim;
		public static int battleCellCount;
		
		void CheckPlayerDistance()
		{
			if (ePointAnim == null || isCompleted)
				return;

			// Distance is rounded before the compare, so an offset of (1,1) gives about 1.41,
			// rounds to 1 and shows the sprite, while (1,2) gives about 2.24, rounds to 2 and
			// hides it.
			float minDist = 2;
			
			var dist = Math.Round(Math.Sqrt(Math.Pow(x - LAGD.Player.GetX,2) + 
			                                Math.Pow(y - LAGD.Player.GetY,2)));
			if (dist < minDist)
				ePointAnim.Visible = true;
			else 
				ePointAnim.Visible = false;
			if (LAGD.Player.GetX != x || LAGD.Player.GetY != y )
				return;
			
			LAEngine.DelayAction(500,()=>LAGD.Player.OnEnterBattleEvent());
			LAGD.TransPic.Show("Начало боя",1000,()=>BattleProcessor.CombatTimer.Start());
			LAGD.Player.isBlocked = true;
			LAGD.CombatPic = new PictureWPF(0,0,"data\\levels\\LALevels\\png\\CombatField.png");
			BattleProcessor.EnemyList = new System.Collections.Generic.List<IEnemy>();
			
			for (int i = 0; i <= EnemyOnPoint.Length-1; i++)
			{
				// Only the first five names get a slot on the combat field; a sixth or later entry
				// matches no case and adds no enemy.
				switch (i + 1)
				{
					case 1: CreateEnemy(i, 13, 5); break;
					case 2: CreateEnemy(i, 16, 3); break;
					case 3: CreateEnemy(i, 10, 3); break;
					case 4: CreateEnemy(i, 7 , 5); break;
					case 5: CreateEnemy(i, 19, 5); break;
				}
			}
			
			
			BattleProcessor.StartBattle();
		}
		
		void CreateEnemy(int Index, int X, int Y)
		{
			IEnemy enemy = null;
			// A name other than these three leaves enemy null, and null is still added to the
			// list.
			if (EnemyOnPoint[Index] == "Skeleton")
				enemy = new SkeletonEnemy(X, Y);
			else if (EnemyOnPoint[Index] == "TreeEnemy")
				enemy = new TreeEnemy(X, Y);
			else if (EnemyOnPoint[Index] == "Golem")
				enemy = new GolemEnemy(X, Y);
			
			BattleProcessor.EnemyList.Add(enemy);
		}
		
		void OnPlayerMoved()
		{
			CheckPlayerDistance();
		}
		
		void HideAnim()
		{
			if (ePointAnim != null)
				ePointAnim.Visible = false;
		}
		
		public BattleCell(int x, int y, string[] EnemyOnPoint)
		{
			BattleCell.battleCellCount++;
			
			this.EnemyOnPoint = EnemyOnPoint;
			this.x = x;
			this.y = y;
			ePointAnim = new LSprite(x,y,"idle",LAEngine.LoadSprites("blue_fire",8));
			ePointAnim.Pos = new Point(x * 48, y * 48+16);
			ePointAnim.Visible = false;
			ePointAnim.PlayAnim("idle");
			
			// Subscribe to move event
			LAGD.Player.OnMoveEvent += OnPlayerMoved;
			
			// Subscribe to battle event for hide pic
			LAGD.Player.OnEnterBattleEvent += HideAnim;
		}
		
		public override void Destroy()
		{
			BattleCell.battleCellCount--;
			
			isCompleted = true;
			ePointAnim.Destroy();
			ePointAnim = null;
			
			// Unsubscribe event
			LAGD.Player.OnMoveEvent -= OnPlayerMoved;
			
			// Unsubscribe battle event
			LAGD.Player.OnEnterBattleEvent -= HideAnim;
		}
	}
}
