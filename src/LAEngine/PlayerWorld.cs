using System;
using System.Windows;
using WPFObjects;

namespace LAEngine
{
	/// <summary>
	/// Player world logic
	/// </summary>
	public class PlayerWorld : IPlayerWorld
	{
		RectangleWPF point;
		
		PictureWPF useRect;
		
		Point position;
		
		/// <summary>
		/// Visible sprite
		/// </summary>
		LSprite sprite;
		
		/// <summary>
		/// Timer for move's rate 
		/// </summary>
		Timers.Timer moveTimer;
		
		/// <summary>
		/// Timer for update sprite
		/// </summary>
		Timers.Timer updateSprite;
		
		/// <summary>
		/// Player direction
		/// </summary>
		string dir = "";
		
		/// <summary>
		/// Set is using something on world
		/// </summary>
		bool isUsing = false;
		
		/// <summary>
		/// Player is blocked return bool 
		/// True - blocking
		/// False - UnBlocking
		/// </summary>
		bool blocked;
		
		/// <summary>
		/// Event when player perform move
		/// </summary>
		public Action OnMoveEvent {get;set;}
		
		/// <summary>
		/// Event when player enters a battle
		/// </summary>
		public Action OnEnterBattleEvent {get;set;}
		
		
		/// <summary>
		/// Blocking if it not blocked
		/// </summary>
		/// <param name="blocked"></param>
		internal void Blocking(bool blocked)
		{
			this.blocked = blocked;
			
			sprite.Visible = !blocked;
			
			if (!blocked)
				sprite.PlayAnim("rotatedown");
		}
		
		/// <summary>
		/// Check using on grid
		/// </summary>
		internal void CheckGridUse()
		{
			useRect.Visible = false;
			
			IUseObject o = LAGD.Grid[GetY][GetX-LAConst.offCol].GridObject;
				
			if (o != null)
			{
				// if object in cell next level
				if (o is NextLevelCell)
				{
					useRect.Visible = true;
					return;
				}
				// If object automation work
				else if (o is PickableCell)
				{
					o.Use();
					return;
				}
					
			}
			
			int px;
			int py;
			px = 0;
			py = 0;
			
			if (dir == "left")
				px = -1;
			else if (dir == "right")
				px = 1;
			else if (dir == "up")
				py = -1;
			else if (dir == "down")
				py = 1;
			
			// if player xy after moving, out of array size
			if ((GetX+px-LAConst.offCol < 0 || GetX+px > LAGD.Grid[0].Length-LAConst.offCol-1)
			    || (GetY+py < 0 || GetY+py > LAGD.Grid.Length-1))
				return;
			
			o = LAGD.Grid[GetY+py][GetX+px-LAConst.offCol].GridObject;
			
			if (o != null)
				if (o is MessageCell)
					useRect.Visible = true;
		}
		
		/// <summary>
		/// Get player grid x
		/// </summary>
		public int GetX
		{
			get {
				return (int)Math.Floor(position.X);
			}
		}
		
		/// <summary>
		/// Get player grid y
		/// </summary>
		public int GetY
		{
			get {
				return (int)Math.Floor(position.Y);
			}
		}
		
		/// <summary>
		/// Get player is blocked
		/// </summary>
		public bool isBlocked{
			set{
				Blocking(value);
			}
			get{
				return blocked;
			}
		}
		
		public bool SetUsing{
			set{isUsing = value;}
		}
		
		/// <summary>
		/// Construct. Create rect and subscribe to events
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public PlayerWorld(int x, int y)
		{
			position.X = x;
			position.Y = y;
			
			// Create visible player point
			point = new RectangleWPF(x * 48,y * 48,4,4,System.Windows.Media.Colors.Black);
			point.Visible = false;
			
			// Create use rect
			useRect = new PictureWPF(x * 48 + 12,y * 48,"img\\ui\\rect_small.png");
			 useRect = LAEngine.ApplyFontSettings(useRect) as PictureWPF;
			useRect.FontSize = 18;
			useRect.Text = "E";
			useRect.Visible = false;
			
			sprite = new LSprite(x,y,"idledown",LAEngine.LoadSprite("player/down2"),160,false);
			sprite.AddAnim("rotateleft",LAEngine.LoadSprite("player/left4"),100,false);
			sprite.AddAnim("rotateright",LAEngine.LoadSprite("player/right4"),100,false);
			sprite.AddAnim("rotateup",LAEngine.LoadSprite("player/up2"),100,false);
			sprite.AddAnim("rotatedown",LAEngine.LoadSprite("player/down2"),100,false);
			sprite.AddAnim("walkleft",LAEngine.LoadSprites("player/left",4),160,false);
			sprite.AddAnim("walkright",LAEngine.LoadSprites("player/right",4),160,false);
			sprite.AddAnim("walkup",LAEngine.LoadSprites("player/up",4),160,false);
			sprite.AddAnim("walkdown",LAEngine.LoadSprites("player/down",4),160,false);
			sprite.PlayAnim("idledown");
			
			
			// Create timer for move rate 
			moveTimer = new Timers.Timer(200,()=>{
			                             	moveTimer.Stop();
			                             	// Event
			                             	OnMoveEvent?.Invoke();
			                             });
			
			// Create timer for update sprite
			updateSprite = new Timers.Timer(10,()=>{
			                                	
			                                	// player must stay in direction
			                                	Point back_pos = point.LeftTop;
			                                	back_pos.Y += 12;
			                                	sprite.Pos = back_pos;
			                                	
			                                	// update position on useIMG
			                                	useRect.MoveTo(point.LeftTop.X + 12,point.LeftTop.Y-48);
			                                });
			updateSprite.Start();
		}
		
		/// <summary>
		/// Set position to x, y
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SetPos(int x, int y)
		{
			position.X = x;
			position.Y = y;
			point.AnimMoveTo(x * 48,y * 48,0);
			sprite.PlayAnim("idledown");
			OnMoveEvent?.Invoke();
			CheckGridUse();
		}
		/// <summary>
		/// Move on direction
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void MoveOn(int x, int y,string dir)
		{
			// if player is using do not run 
			if (isUsing)
				return;
			
			this.dir = dir;
			
			if (moveTimer != null && moveTimer.Enabled)
				return;
			
			// if player out of array size
			if ((GetX+x-LAConst.offCol < 0 || GetX+x > LAGD.Grid[0].Length-LAConst.offCol-1)
			    || (GetY+y < 0 || GetY+y > LAGD.Grid.Length-1)
			    // or cells next on grid get can't move 
			    || LAGD.Grid[GetY+y][GetX+x-LAConst.offCol].CantGet)
				sprite.PlayAnim("rotate"+dir);
			else 
			{
				// start walk
				sprite.PlayAnim("walk"+dir);
				
				// move player
				position.X +=x;
				position.Y +=y;
				
				// move rect
				point.AnimMoveTo(GetX*48,GetY*48,0.2);
				
				// start move rate timer
				moveTimer.Start();
			}
			
			CheckGridUse();
		}

		/// <summary>
		/// Player use grid
		/// </summary>
		public void UseGrid()
		{
			if (!useRect.Visible)
				return;
			
			IUseObject useobject;
			
			// Get cell object
			useobject = LAGD.Grid[GetY][GetX-LAConst.offCol].GridObject;
			
			// Check do not null and type next level
			if (useobject != null)
				if (useobject is NextLevelCell)
				{
					useobject.Use();
					return;
				}
			
			int px;
			int py;
			px = 0;
			py = 0;
			
			if (dir == "left")
				px = -1;
			else if (dir == "right")
				px = 1;
			else if (dir == "up")
				py = -1;
			else if (dir == "down")
				py = 1;
			
			// if player xy after moving, out of array size
			if ((GetX+px-LAConst.offCol < 0 || GetX+px > LAGD.Grid[0].Length-LAConst.offCol-1)
			    || (GetY+py < 0 || GetY+py > LAGD.Grid.Length-1))
				return;
			
			// Get check cell on front of player
			useobject = LAGD.Grid[GetY+py][GetX+px-LAConst.offCol].GridObject;
			
			// cell must not null
			if (useobject != null)
				useobject.Use();
		}
		
		
		public void Destroy()
		{
			moveTimer.Stop();
			updateSprite.Stop();
			point.Destroy();
			useRect.Destroy();
			sprite.Destroy();
		}
	}
}
