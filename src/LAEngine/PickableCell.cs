/*
 * Base for one-time pickups drawn at 48-pixel grid coordinates. The first Use calls the virtual
 * Pickup, which marks the cell as taken and destroys the sprite. Later uses do nothing, and
 * Destroy skips an already removed sprite.
 */
using WPFObjects;
using LAEngine;

namespace LAEngine
{
	public class PickableCell : UseObject
	{
		PictureWPF sprite;
		
		bool isPickup;

		internal virtual void Pickup()
		{
			isPickup = true;
			sprite.Destroy();
			sprite = null;
		}
		
		public PickableCell(int x, int y, string path)
		{
			sprite = new PictureWPF(x * 48, y * 48, path);
		}
		
		public override void Use()
		{
			if (!isPickup)
				Pickup();
			
		}

		public override void Destroy()
		{
			if (sprite != null)
				sprite.Destroy();
			PABCSystem.PABCSystem.Writeln("Поднимаемый объект уничтожен!");
		}
	}
}
