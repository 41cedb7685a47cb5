/*
 * Pickup cell that, on first use, sets the player's battle armor to 10 through SetGetArmor and
 * shows a dialog line giving that amount.
 */
using WPFObjects;
using LAEngine;

namespace LAEngine
{
	public class ArmorPickup : PickableCell
	{
		int armorValue = 10;
		
		internal override void Pickup()
		{
			base.Pickup();
			BattleProcessor.PlayerBattle.SetGetArmor = armorValue;
			
			string[] c = {"Вы надели броню поглощающую "+armorValue+" ед. урона."};
			LAGD.DialogHandler.StartDialog(c);
		}
		
		public ArmorPickup(int x, int y) : base(x,y,"img/armor.png"){}
	}
}
