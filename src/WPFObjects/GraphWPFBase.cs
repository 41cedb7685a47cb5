/*
 * Wraps WPF shapes and images so that building and changing them goes through GraphWPFBase.Invoke.
 * Each constructor picks a delegate type that points at an init method and passes its arguments
 * boxed in an object array in parameter order, so the element is created inside that call. Each
 * setter class carries one value and a Target: the caller fills both, then hands the Apply method
 * to Invoke, as SetBorderColor does, and Apply writes the value onto the target's members.
 * Property getters also read through Invoke and return what their lambda produces.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Colors = System.Windows.Media.Colors;

namespace WPFObjects
{
    /// <summary>
    /// ApplyYOffset reads Target.gr.Height when it runs, so transl.Y plus that height equals value:
    /// a value of 100 with height 30 sets transl.Y to 70.
    /// </summary>
    public class YOffsetSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitYOffset()
        {
        }
        
        public YOffsetSetter(double _value)
        {
            InitYOffset();
            value = _value;
        }
        
        public void ApplyYOffset()
        {
            Target.transl.Y = value - Target.gr.Height;
        }
        
        protected internal YOffsetSetter()
        {
            InitYOffset();
        }
    }
    
    public class WidthSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitWidth()
        {
        }
        
        public WidthSetter(double _value)
        {
            InitWidth();
            value = _value;
        }
        
        /// <summary>
        /// Writes the width to both gr and ob, so the two stay the same size; HeightSetter and
        /// SizeSetter follow the same rule.
        /// </summary>
        public void ApplyWidth()
        {
            Target.gr.Width = value;
            Target.ob.Width = value;
        }
        
        protected internal WidthSetter()
        {
            InitWidth();
        }
    }
    
    public class HeightSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitHeight()
        {
        }
        
        public HeightSetter(double _value)
        {
            InitHeight();
            value = _value;
        }
        
        public void ApplyHeight()
        {
            Target.gr.Height = value;
            Target.ob.Height = value;
        }
        
        protected internal HeightSetter()
        {
            InitHeight();
        }
    }
    
    public class SizeSetter
    {
        public Size value;
        public ObjectWPF Target;
        
        public void InitSize()
        {
        }
        
        public SizeSetter(Size _value)
        {
            InitSize();
            value = _value;
        }
        
        /// <summary>
        /// Sets both dimensions in one Apply, so a single Invoke changes width and height together.
        /// </summary>
        public void ApplySize()
        {
            Target.gr.Width = value.Width;
            Target.ob.Width = value.Width;
            Target.gr.Height = value.Height;
            Target.ob.Height = value.Height;
        }
        
        protected internal SizeSetter()
        {
            InitSize();
        }
    }
    
    public class TextSetter
    {
        public string value;
        public ObjectWPF Target;
        
        public void EnsureText()
        {
            if (string.IsNullOrEmpty(value)) value = "";
        }
        
        public TextSetter(string _value)
        {
            EnsureText();
            value = _value;
        }
        
        public void ApplyText()
        {
            Target.t.Text = value;
        }
        
        protected internal TextSetter()
        {
            EnsureText();
        }
    }
    
    public class VisibilitySetter
    {
        public bool value;
        public ObjectWPF Target;
        
        public void InitVisibility()
        {
        }
        
        public VisibilitySetter(bool _value)
        {
            InitVisibility();
            value = _value;
        }
        
        /// <summary>
        /// false uses Hidden rather than Collapsed, so the elements keep their layout space while
        /// invisible.
        /// </summary>
        public void ApplyVisibility()
        {
            if (value)
            {
                Target.gr.Visibility = Visibility.Visible;
                Target.ob.Visibility = Visibility.Visible;
            }
            else
            {
                Target.gr.Visibility = Visibility.Hidden;
                Target.ob.Visibility = Visibility.Hidden;
            }
        }
        
        protected internal VisibilitySetter()
        {
            InitVisibility();
        }
    }
    
    public class FontSizeSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitFontSize()
        {
        }
        
        public FontSizeSetter(double _value)
        {
            InitFontSize();
            value = _value;
        }
        
        public void ApplyFontSize()
        {
            Target.t.FontSize = value;
        }
        
        protected internal FontSizeSetter()
        {
            InitFontSize();
        }
    }
    
    public class FontFamilySetter
    {
        public string value;
        public ObjectWPF Target;
        
        public void EnsureFontFamily()
        {
            if (string.IsNullOrEmpty(value)) value = "";
        }
        
        public FontFamilySetter(string _value)
        {
            EnsureFontFamily();
            value = _value;
        }
        
        public void ApplyFontFamily()
        {
            // A new FontFamily is built from the name on every apply.
            Target.t.FontFamily = new FontFamily(value);
        }
        
        protected internal FontFamilySetter()
        {
            EnsureFontFamily();
        }
    }
    
    public class ForegroundSetter
    {
        public Color value;
        public ObjectWPF Target;
        
        public void InitForeground()
        {
        }
        
        public ForegroundSetter(Color _value)
        {
            InitForeground();
            value = _value;
        }
        
        public void ApplyForeground()
        {
            // WPFObjects.ColorBrush turns the colour into a brush, the same conversion used for
            // fill and stroke.
            Target.t.Foreground = WPFObjects.ColorBrush(value);
        }
        
        protected internal ForegroundSetter()
        {
            InitForeground();
        }
    }
    
    public class RotationSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitRotation()
        {
        }
        
        public RotationSetter(double _value)
        {
            InitRotation();
            value = _value;
        }
        
        /// <summary>
        /// The centre is recomputed from the current size before the angle is set, so rotation is
        /// about the middle: a 100 by 40 object turns about (50, 20).
        /// </summary>
        public void ApplyRotation()
        {
            Target.rot.CenterX = Target.Width / 2;
            Target.rot.CenterY = Target.Height / 2;
            Target.rot.Angle = value;
        }
        
        protected internal RotationSetter()
        {
            InitRotation();
        }
    }
    
    public class ScaleSetter
    {
        public double value;
        public ObjectWPF Target;
        
        public void InitScale()
        {
        }
        
        public ScaleSetter(double _value)
        {
            InitScale();
            value = _value;
        }
        
        /// <summary>
        /// The same factor goes to both axes, so scaling always keeps the aspect ratio.
        /// </summary>
        public void ApplyScale()
        {
            Target.sca.ScaleX = value;
            Target.sca.ScaleY = value;
        }
        
        protected internal ScaleSetter()
        {
            InitScale();
        }
    }
    
    /// <summary>
    /// Target is a BoundedObjectWPF because the stroke is set on the Shape returned by Element.
    /// </summary>
    public class StrokeSetter
    {
        public Color value;
        public BoundedObjectWPF Target;
        
        public void InitStroke()
        {
        }
        
        public StrokeSetter(Color _value)
        {
            InitStroke();
            value = _value;
        }
        
        public void ApplyStroke()
        {
            Target.Element().Stroke = WPFObjects.ColorBrush(value);
        }
        
        protected internal StrokeSetter()
        {
            InitStroke();
        }
    }
    
    /// <summary>
    /// Base for shapes with fill and border. Every read and write of Fill, Stroke and
    /// StrokeThickness goes through GraphWPFBase.Invoke on the Shape returned by Element.
    /// </summary>
    public class BoundedObjectWPF : ObjectWPF
    {
        public void InitBounded()
        {
        }
        
        public BoundedObjectWPF()
        {
            InitBounded();
        }
        
        internal Shape Element()
        {
            // as yields null when ob is not a Shape, so the fill and border members need a Shape
            // element.
            return ob as Shape;
        }
        
        internal void ApplyFill(Color value)
        {
            Element().Fill = WPFObjects.ColorBrush(value);
        }
        
        internal void SetFillColor(Color value)
        {
            // ColorSetter binds ApplyFill, and Invoke receives the colour boxed in an object
            // array.
            ColorSetter setter = new ColorSetter(ApplyFill);
            GraphWPFBase.GraphWPFBase.Invoke(setter, new object[] { value });
        }
        
        /// <summary>
        /// Builds the element first, then sets Color, which calls SetFillColor and so goes through
        /// Invoke again.
        /// </summary>
        internal void InitOb1(double x, double y, double w, double h, Color c, FrameworkElement o, bool SetWH = true)
        {
            InitOb(x, y, w, h, o, SetWH, false);
            Color = c;
        }
        
        internal void SetBorderColor(Color value)
        {
            // Setter pattern: value and Target are set first, then ApplyStroke is passed to Invoke
            // as an Action.
            StrokeSetter setter = new StrokeSetter(value);
            setter.Target = this;
            GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyStroke));
        }
        
        /// <summary>
        /// When no stroke brush exists, a black one is added, so setting BorderWidth alone gives a
        /// visible black border.
        /// </summary>
        internal void ApplyStrokeThickness(double value)
        {
            Element().StrokeThickness = value;
            if (Element().Stroke == null) Element().Stroke = WPFObjects.ColorBrush(Colors.Black);
        }
        
        internal void SetBorderWidth(double value)
        {
            DoubleSetter setter = new DoubleSetter(ApplyStrokeThickness);
            GraphWPFBase.GraphWPFBase.Invoke(setter, new object[] { value });
        }
        
        /// <summary>
        /// The colour goes first, so the width step finds a stroke already set and keeps c rather
        /// than the black default; returns this for chaining.
        /// </summary>
        public BoundedObjectWPF SetBorder(double w, Color c)
        {
            BorderColor = c;
            BorderWidth = w;
            return this;
        }
        
        /// <summary>
        /// Reads the fill inside Invoke and takes it as a SolidColorBrush.
        /// </summary>
        internal Color GetFillColor()
        {
            return GraphWPFBase.GraphWPFBase.Invoke<Color>(() => 
                {
                    return (Element().Fill as SolidColorBrush).Color;
                });
        }
        
        public override Color Color
        {
            get => GetFillColor();
            set => SetFillColor(value);
        }
        
        /// <summary>
        /// With no solid stroke brush, reports opaque black, which matches the black stroke that
        /// ApplyStrokeThickness adds.
        /// </summary>
        internal Color GetBorderColor()
        {
            return GraphWPFBase.GraphWPFBase.Invoke<Color>(() => 
                {
                    SolidColorBrush r = Element().Stroke as SolidColorBrush;
                    return r == null ? WPFObjects.ARGB(255, 0, 0, 0) : r.Color;
                });
        }
        
        public Color BorderColor
        {
            get => GetBorderColor();
            set => SetBorderColor(value);
        }
        
        internal double GetBorderWidth()
        {
            // InvokeReal returns the double that the lambda reads.
            return GraphWPFBase.GraphWPFBase.InvokeReal(() => 
                {
                    return Element().StrokeThickness;
                });
        }
        
        public double BorderWidth
        {
            get => GetBorderWidth();
            set => SetBorderWidth(value);
        }
    }
    
    /// <summary>
    /// Every constructor ends in InitOb2, which creates the Rectangle and applies its position,
    /// size and fill colour.
    /// </summary>
    public class RectangleWPF : BoundedObjectWPF
    {
        public void InitRectangle()
        {
        }
        
        internal void InitOb2(double x, double y, double w, double h, Color c)
        {
            Rectangle o = new Rectangle();
            InitOb1(x, y, w, h, c, o);
        }
        
        public RectangleWPF(double x, double y, double w, double h, Color c)
        {
            InitRectangle();
            RectInit init = new RectInit(InitOb2);
            // The array must follow InitOb2's parameter order: x, y, w, h, c.
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { x, y, w, h, c });
        }
        
        /// <summary>
        /// Hides the base SetBorder so that chained calls keep the RectangleWPF type.
        /// </summary>
        public new RectangleWPF SetBorder([Optional] [DefaultParameterValue(1d)] double w, Color c)
        {
            return ((BoundedObjectWPF)this).SetBorder(w, c) as RectangleWPF;
        }
        
        public RectangleWPF(double x, double y, double w, double h, Color c, double borderWidth, Color borderColor)
        {
            InitRectangle();
            RectInitWithBorder init = new RectInitWithBorder(InitOb2);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { x, y, w, h, c });
            // The border is set after Invoke returns, once the Rectangle exists for Element to
            // reach.
            SetBorder(borderWidth, borderColor);
        }
        
        /// <summary>
        /// The border colour defaults to black.
        /// </summary>
        public RectangleWPF(double x, double y, double w, double h, Color c, double borderWidth) : this(x, y, w, h, c, borderWidth, Colors.Black) {}
        
        public RectangleWPF(Point p, double w, double h, Color c)
        {
            InitRectangle();
            RectPointInit init = new RectPointInit(InitOb2);
            // Point overloads unpack p into x and y and use the same init.
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { p.X, p.Y, w, h, c });
        }
        
        public RectangleWPF(Point p, double w, double h, Color c, double borderWidth, Color borderColor)
        {
            InitRectangle();
            RectPointInitWithBorder init = new RectPointInitWithBorder(InitOb2);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { p.X, p.Y, w, h, c });
            SetBorder(borderWidth, borderColor);
        }
        
        public RectangleWPF(Point p, double w, double h, Color c, double borderWidth) : this(p, w, h, c, borderWidth, Colors.Black) {}
        
        internal override Geometry GetInternalGeometry()
        {
            // Uses the geometry WPF computed when rendering the shape.
            return ((Shape)ob).RenderedGeometry;
        }
        
        protected internal RectangleWPF()
        {
            InitRectangle();
        }
    }
    
    /// <summary>
    /// Image element loaded from a file, sized either to the bitmap's pixel dimensions or to a
    /// width and height given by the caller.
    /// </summary>
    public class PictureWPF : ObjectWPF
    {
        public void InitPicture()
        {
        }
        
        internal BitmapImage CreateBitmapImage(string fname)
        {
            return new BitmapImage(new Uri(fname, UriKind.Relative));
        }
        
        /// <summary>
        /// The Image gets its own Width and Height before InitOb, so an explicit w and h stretch
        /// the bitmap to that size.
        /// </summary>
        internal void Rest(double x, double y, double w, double h, BitmapImage b)
        {
            var o = new Image();
            o.Source = b;
            o.Width = w;
            o.Height = h;
            InitOb(x, y, w, h, o, true, false);
        }
        
        internal void InitOb2(double x, double y, string fname)
        {
            BitmapImage b = CreateBitmapImage(fname);
            // Natural size: a 64 by 32 pixel bitmap gives a 64 by 32 picture.
            Rest(x, y, b.PixelWidth, b.PixelHeight, b);
        }
        
        public PictureWPF(double x, double y, string fname)
        {
            InitPicture();
            PictureFileInit init = new PictureFileInit(InitOb2);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { x, y, fname });
        }
        
        /// <summary>
        /// The given width and height take the place of the bitmap's pixel size.
        /// </summary>
        internal void InitOb3(double x, double y, double w, double h, string fname)
        {
            BitmapImage b = CreateBitmapImage(fname);
            Rest(x, y, w, h, b);
        }
        
        public PictureWPF(double x, double y, double w, double h, string fname)
        {
            InitPicture();
            PictureSizedFileInit init = new PictureSizedFileInit(InitOb3);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { x, y, w, h, fname });
        }
        
        public PictureWPF(Point p, string fname)
        {
            InitPicture();
            PicturePointInit init = new PicturePointInit(InitOb2);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { p.X, p.Y, fname });
        }
        
        public PictureWPF(Point p, double w, double h, string fname)
        {
            InitPicture();
            PicturePointSizedInit init = new PicturePointSizedInit(InitOb3);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { p.X, p.Y, w, h, fname });
        }
        
        internal override Geometry GetInternalGeometry()
        {
            // The hit geometry is the full bounding rectangle at the current Width and Height,
            // including transparent pixels.
            Rect r = WPFObjects.Rect(0, 0, Width, Height);
            return new RectangleGeometry(r);
        }
        
        /// <summary>
        /// Differs from InitOb2 only in passing true as InitOb's last argument.
        /// </summary>
        internal void InitObHidden(double x, double y, string fname)
        {
            BitmapImage b = CreateBitmapImage(fname);
            var o = new Image();
            o.Source = b;
            o.Width = b.PixelWidth;
            o.Height = b.PixelHeight;
            InitOb(x, y, b.PixelWidth, b.PixelHeight, o, true, true);
        }
        
        /// <summary>
        /// The Hidden parameter only selects this overload; InitObHidden supplies the different
        /// InitOb flag.
        /// </summary>
        internal PictureWPF(bool Hidden, double x, double y, string fname)
        {
            InitPicture();
            HiddenPictureInit init = new HiddenPictureInit(InitObHidden);
            GraphWPFBase.GraphWPFBase.Invoke(init, new object[] { x, y, fname });
        }
        
        protected internal PictureWPF()
        {
            InitPicture();
        }
    }
}
