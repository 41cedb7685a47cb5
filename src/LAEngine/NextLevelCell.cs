/*
 * Level-exit cell: using it changes to the stored level only when battleCellCount is zero or less;
 * while any BattleCell is still counted, it shows a refusal dialog instead.
 */
using WPFObjects;
using LAEngine;

namespace LAEngine
{
	public class NextLevelCell : UseObject
	{
		string levelName = "";
		
		public NextLevelCell(string levelName)
		{
			this.levelName = levelName;
		}
		
		public override void Use()
		{
			if (BattleCell.battleCellCount > 0)
			{
				string[] c = {"За моей спиной остались противники, я не могу быть небрежным!"};
				LAGD.DialogHandler.StartDialog(c);
			}
			else
				LAEngine.ChangeLevel(levelName);
		}
	}
}
