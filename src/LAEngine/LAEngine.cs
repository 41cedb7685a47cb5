/*
 * Provides game-side helpers built on WPFObjects pictures and a JSON document. LALoader parses one
 * JSON file into memory, reads and replaces values addressed by token paths, and writes the whole
 * document back to the same path. LAButton listens to the global mouse-down and mouse-up events,
 * swaps between its idle and pressed images, and fires its click handlers when a press and a
 * release both land on it. LSprite keeps named frame lists and steps through the current one on a
 * timer, rebuilding its picture for each frame. levelGridRecord pairs a CantGet flag with a grid
 * object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text;
using Newtonsoft.Json.Linq;
using WPFObjects;
using PABCSystem;

namespace LAEngine
{
    public class LALoader
    {
        internal string path;
        /// <summary>
        /// In-memory document that GetValue and SetValue work on; nothing reaches disk until
        /// SaveFile.
        /// </summary>
        internal JObject jObj;
        
        public void EnsurePath()
        {
            if (string.IsNullOrEmpty(path)) path = "";
        }
        
        public LALoader(string path)
        {
            EnsurePath();
            this.path = path;
            // The text is parsed at once, so invalid JSON makes JObject.Parse throw and no loader
            // is built.
            jObj = JObject.Parse(PABCSystem.PABCSystem.ReadAllText(path, Encoding.UTF8));
        }
        
        /// <summary>
        /// Treats key as a JSON path such as "player.hp" and converts the token with ToObject. A
        /// missing key prints a message and returns default(TL), for example 0 for int or null for
        /// string, so a caller cannot tell a missing key from a stored default.
        /// </summary>
        public TL GetValue<TL>(string key)
        {
            TL result = default(TL);
            var val = jObj.SelectToken(key); //Вернет null, если такого ключа нету
            
            if (val == null) 
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа не существует!");
            }
            else result = val.ToObject<TL>();
            
            return result;
        }
        
        /// <summary>
        /// Replaces only a token that already exists, so this never adds entries; an unknown key
        /// prints the key and leaves the document unchanged. FromObject runs before the lookup, so
        /// the value is serialized even when the key is missing.
        /// </summary>
        public void SetValue<TL>(string key, TL val)
        {
            var jVal = JToken.FromObject(val); 
            var curVal = jObj.SelectToken(key);
                    
            if (curVal == null) 
            {
                PABCSystem.PABCSystem.Writeln("Такого ключа ", key, " не существует!");
            }
            else 
            {
                curVal.Replace(jVal);
            }
        }
        
        public void SaveFile()
        {
            // Overwrites the file it was loaded from with the whole document, as indented JSON in
            // UTF-8, including every SetValue change since loading.
            PABCSystem.PABCSystem.WriteAllText(path, jObj.ToString(), Encoding.UTF8);
        }
        
        protected internal LALoader()
        {
            EnsurePath();
        }
    }
    
    /// <summary>
    /// Image button that stays subscribed to the static WPFObjects mouse events until Destroy is
    /// called, so those events keep the button and its handlers reachable until then.
    /// </summary>
    public class LAButton
    {
        internal WPFObjects.PictureWPF pic;
        /// <summary>
        /// Set when a press lands on the picture and cleared by a release with code 0; only a
        /// recorded press lets a release count as a click.
        /// </summary>
        internal bool isClicked;
        /// <summary>
        /// When false, both mouse handlers return at once, so neither the image nor isClicked
        /// changes.
        /// </summary>
        internal bool isActive;
        internal string idlePic;
        internal string clickPic;
        internal string buttonText;
        
        public ClickHandler clickHandler;
        
        public void EnsureStrings()
        {
            if (string.IsNullOrEmpty(idlePic)) idlePic = "";
            if (string.IsNullOrEmpty(clickPic)) clickPic = "";
            if (string.IsNullOrEmpty(buttonText)) buttonText = "";
        }
        
        public LAButton(int x,  int y,  string idlePic,  string clickPic)
        {
            EnsureStrings();
            isActive = true;
            this.idlePic = "img\\ui\\" + idlePic;
            this.clickPic = "img\\ui\\" + clickPic;
            pic = new WPFObjects.PictureWPF(x, y, this.idlePic);
            WPFObjects.WPFObjects.OnMouseDown += Clicked;
            WPFObjects.WPFObjects.OnMouseUp += Process;
        }
        
        /// <summary>
        /// While the button is already pressed, any button code other than 1 is ignored; otherwise
        /// a press inside the picture records the press, shows clickPic and reapplies the label.
        /// </summary>
        internal void Clicked(double x,  double y,  int mousebutton)
        {
            if (pic == null || !isActive) return;
            if (mousebutton != 1 && isClicked) return;
            if (LAEngine.PtInside(x, y, pic))
            {
                isClicked = true;
                // pic is passed by ref, so ChangePicture can put a different picture object into
                // it; ApplyText then works on whatever pic now holds.
                LAEngine.ChangePicture(ref pic, clickPic);
                ApplyText();
            }
        }
        
        /// <summary>
        /// Runs for every release anywhere in the window and always restores idlePic on an active
        /// button. It fires clickHandler only for code 0 with the pointer still inside and a
        /// recorded press, so pressing inside, dragging out and releasing gives no click.
        /// </summary>
        internal void Process(double x,  double y,  int mousebutton)
        {
            if (pic == null || !isActive) return;
            
            LAEngine.ChangePicture(ref pic, idlePic);
            ApplyText();
            // A release with any other code returns here and keeps a recorded press in place.
            if (mousebutton != 0) return;
            if (clickHandler != null && LAEngine.PtInside(x, y, pic) && isClicked) clickHandler();
            isClicked = false;
        }
        
        /// <summary>
        /// An empty label is skipped, so setting Text to "" leaves whatever text the picture
        /// already shows. The result of ApplyFontSettings, taken as PictureWPF, replaces pic.
        /// </summary>
        internal void ApplyText()
        {
            if (buttonText == "" || pic == null) return;
            pic.Text = buttonText;
            pic = LAEngine.ApplyFontSettings(pic) as WPFObjects.PictureWPF;
        }
        
        internal void SetText(string t)
        {
            buttonText = t;
            ApplyText();
        }
        
        /// <summary>
        /// These accessors store handlers in the public clickHandler field, so OnClick and direct
        /// use of the field share one invocation list; assigning the field replaces earlier
        /// subscribers.
        /// </summary>
        public event ClickHandler OnClick
        {
            add { clickHandler = (ClickHandler)Delegate.Combine(clickHandler, value); }
            remove { clickHandler = (ClickHandler)Delegate.Remove(clickHandler, value); }
        }
        
        /// <summary>
        /// Unsubscribes before touching the picture; a second call finds pic null and only repeats
        /// the unsubscribe.
        /// </summary>
        public void Destroy()
        {
            WPFObjects.WPFObjects.OnMouseDown -= Clicked;
            WPFObjects.WPFObjects.OnMouseUp -= Process;
            if (pic == null) return;
            pic.Destroy();
            pic = null;
        }
        
        public string Text
        {
            get => buttonText;
            set => SetText(value);
        }
        
        public bool Active
        {
            get => isActive;
            set => isActive = value;
        }
        
        protected internal LAButton()
        {
            EnsureStrings();
        }
    }
    
    public struct spriteInfo
    {
        public string[] frames;
        public int speed;
        public bool isLoop;
        public Action AnimProcedure;
        
        public void InitDefaults()
        {
        }
        
        public void ResetState()
        {
        }
        
        /// <summary>
        /// frames and AnimProcedure are compared by reference, so equal frame names held in
        /// different arrays compare unequal. AddAnim wraps each callback in a new Action, so
        /// entries from separate AddAnim calls that pass a callback never compare equal.
        /// </summary>
        public static bool operator==(spriteInfo a, spriteInfo b)
        {
            if (a.frames != b.frames) return false;
            if (a.speed != b.speed) return false;
            if (a.isLoop != b.isLoop) return false;
            if ((object)a.AnimProcedure != (object)b.AnimProcedure) return false;
            return true;
        }
        
        /// <summary>
        /// Negation of ==, checked field by field.
        /// </summary>
        public static bool operator!=(spriteInfo a, spriteInfo b)
        {
            if (a.frames != b.frames) return true;
            if (a.speed != b.speed) return true;
            if (a.isLoop != b.isLoop) return true;
            if ((object)a.AnimProcedure != (object)b.AnimProcedure) return true;
            return false;
        }
    }
    
    public class LSprite
    {
        internal Dictionary<string, spriteInfo> anims;
        /// <summary>
        /// Stays the default value, with frames null, until PlayAnim assigns it; UpdateFrame and
        /// RebuildSprite read its frames.
        /// </summary>
        internal spriteInfo curAnim;
        internal WPFObjects.PictureWPF sprite;
        /// <summary>
        /// Pixel position without the 24-pixel horizontal shift that SetPos adds to the picture's
        /// centre.
        /// </summary>
        internal System.Windows.Point position;
        internal Timers.Timer updater;
        internal int frameNum;
        internal bool isVisible;
        
        public void ResetAnimState() => curAnim.InitDefaults();
        
        public LSprite(int x,  int y,  string aname,  string[] frames) : this(x, y, aname, frames, 160, true) {}
        
        /// <summary>
        /// Grid cells become pixels: x = 2, y = 3 gives position (96, 144). The updater is created
        /// with interval 100, and curAnim is only set once PlayAnim is called.
        /// </summary>
        public LSprite(int x,  int y,  string aname,  string[] frames,  int speed,  bool looped)
        {
            ResetAnimState();
            Visible = true;
            position.X = x * 48;
            position.Y = y * 48;
            anims = new Dictionary<string, spriteInfo>();
            AddAnim(aname, frames, speed, looped);
            // The picture is built from the first frame, so an empty frames array throws here.
            sprite = new WPFObjects.PictureWPF(position, anims[aname].frames[0]);
            updater = new Timers.Timer(100, UpdateFrame);
            SetPos(position);
        }
        
        internal void ChangeSprite()
        {
            WPFObjects.WPFObjects.Redraw(RebuildSprite);
        }
        
        public bool PtInside(double x,  double y)
        {
            return LAEngine.PtInside(x, y, sprite);
        }
        
        /// <summary>
        /// Advances one frame, or wraps to 0 when looping. At the end of a non-looping animation it
        /// stops the timer and runs AnimProcedure without redrawing, so the last frame stays on
        /// screen. With 3 frames and no loop, the ticks give frames 1 and 2, then the stop and the
        /// callback.
        /// </summary>
        internal void UpdateFrame()
        {
            if (frameNum < curAnim.frames.Length - 1) frameNum++;
                else if (curAnim.isLoop) frameNum = 0;
                else 
                {
                    updater.Stop();
                    if (curAnim.AnimProcedure != null) curAnim.AnimProcedure();
                    return;
                }
            ChangeSprite();
        }
        
        /// <summary>
        /// Dictionary.Add throws on a duplicate name, so each animation name can be registered only
        /// once.
        /// </summary>
        public void AddAnim(string aname,  string[] frames,  int speed,  bool looped,  Action AnimProcedure = null)
        {
            spriteInfo temp = new spriteInfo();
            temp.frames = frames;
            temp.speed = speed;
            temp.isLoop = looped;
            temp.AnimProcedure = AnimProcedure != null ? new Action(AnimProcedure.Invoke) : null;
            anims.Add(aname, temp);
        }
        
        /// <summary>
        /// Restarts at frame 0 even when the same animation is already playing, and an unknown name
        /// throws KeyNotFoundException. A single-frame animation leaves the timer stopped and is
        /// drawn once.
        /// </summary>
        public void PlayAnim(string aname)
        {
            curAnim = anims[aname];
            frameNum = 0;
            if (updater.Enabled) updater.Stop();
            if (curAnim.frames.Length > 1)
            {
                // Each animation's speed replaces the interval of 100 set at construction.
                updater.Interval = curAnim.speed;
                updater.Start();
            }
                
            ChangeSprite();
        }
        
        public void Destroy()
        {
            updater.Stop();
            sprite.Destroy();
            sprite = null;
        }
        
        /// <summary>
        /// While a picture exists, this returns its centre, which includes the shift: after
        /// SetPos((96, 144)) it reads (120, 144). Once the sprite is destroyed, it returns the
        /// stored (96, 144).
        /// </summary>
        internal System.Windows.Point GetPos()
        {
            if (sprite != null) return sprite.Center;
            else return position;
        }
        
        internal void SetPos(System.Windows.Point pos)
        {
            position = pos;
            // pos is a copy, so only the centre handed to the picture is shifted, and position
            // keeps the unshifted value.
            pos.X += 24;
            sprite.Center = pos;
        }
        
        internal int GetSpriteWidth()
        {
            // Rounds down to whole pixels, so 47.6 gives 47.
            return (int)Math.Floor(sprite.Width);
        }
        
        internal int GetSpriteHeight()
        {
            return (int)Math.Floor(sprite.Height);
        }
        
        public System.Windows.Point Pos
        {
            get => GetPos();
            set => SetPos(value);
        }
        
        public bool Visible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                if (sprite != null) sprite.Visible = value;
            }
        }
        
        public int Width
        {
            get => GetSpriteWidth();
        }
        
        public int Height
        {
            get => GetSpriteHeight();
        }
        
        protected internal LSprite()
        {
            ResetAnimState();
        }
        
        /// <summary>
        /// The new picture is created at (0, 0), then placed by SetPos, and isVisible is copied
        /// onto it so each new frame keeps the sprite's visibility.
        /// </summary>
        protected internal void RebuildSprite()
        {
            sprite.Destroy();
            sprite = new WPFObjects.PictureWPF(0, 0, curAnim.frames[frameNum]);
            SetPos(position);
            sprite.Visible = isVisible;
        }
    }
    
    public struct levelGridRecord
    {
        public bool CantGet;
        public IUseObject GridObject;
        
        public void InitRecord()
        {
        }
        
        public void ResetRecord()
        {
        }
        
        /// <summary>
        /// GridObject is typed as an interface, so == compares references: two records are equal
        /// only when they hold the same instance and the same CantGet flag.
        /// </summary>
        public static bool operator==(levelGridRecord a, levelGridRecord b)
        {
            if (a.CantGet != b.CantGet) return false;
            if (a.GridObject != b.GridObject) return false;
            return true;
        }
        
        public static bool operator!=(levelGridRecord a, levelGridRecord b)
        {
            if (a.CantGet != b.CantGet) return true;
            if (a.GridObject != b.GridObject) return true;
            return false;
        }
    }
}
