/*
 * Pickup that, on first use, adds 10 to the player's battle HP through AddHP and shows a dialog
 * line with that amount.
 */
using WPFObjects;
using LAEngine;

namespace LAEngine
{
	public class PotionPickup : PickableCell
	{
		int potionPower = 10;
		
		internal override void Pickup()
		{
			base.Pickup();
			BattleProcessor.PlayerBattle.AddHP(potionPower);
			string[] b = {"Вы восстановили " + potionPower + " маны."};
			LAGD.DialogHandler.StartDialog(b);
		}
		
		public PotionPickup(int x, int y) : base(x,y,"img/potion.png"){}
	}
}
