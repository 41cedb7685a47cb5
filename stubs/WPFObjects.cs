/*
 * Stand-in for the parts of the WPFObjects runtime library that src/WPFObjects/GraphWPFBase.cs
 * lacks: the init and setter delegates, ObjectWPF (the base of every shape and picture) and the
 * static WPFObjects class (window, events, colours); only the members that the game calls. An
 * object is a Grid on the main canvas holding its element and a TextBlock over it, placed by a
 * TranslateTransform; all work runs on the UI thread through GraphWPFBase.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GraphWPF;
using Colors = System.Windows.Media.Colors;

namespace WPFObjects
{
    public delegate void ColorSetter(Color c);
    public delegate void DoubleSetter(double d);
    public delegate void RectInit(double x, double y, double w, double h, Color c);
    public delegate void RectInitWithBorder(double x, double y, double w, double h, Color c);
    public delegate void RectPointInit(double x, double y, double w, double h, Color c);
    public delegate void RectPointInitWithBorder(double x, double y, double w, double h, Color c);
    public delegate void PictureFileInit(double x, double y, string fname);
    public delegate void PicturePointInit(double x, double y, string fname);
    public delegate void HiddenPictureInit(double x, double y, string fname);
    public delegate void PictureSizedFileInit(double x, double y, double w, double h, string fname);
    public delegate void PicturePointSizedInit(double x, double y, double w, double h, string fname);

    public class ObjectWPF
    {
        // Z order: a new object goes on top, ToFront and ToBack move past the current ends.
        static int topZ, bottomZ;

        internal Grid gr;
        internal FrameworkElement ob;
        internal TextBlock t;
        internal TranslateTransform transl;
        internal RotateTransform rot;
        internal ScaleTransform sca;

        static Canvas Canvas => GraphWPFBase.GraphWPFBase.MainCanvas;

        internal void InitOb(double x, double y, double w, double h, FrameworkElement o, bool SetWH, bool hidden)
        {
            ob = o;
            gr = new Grid();
            if (SetWH)
            {
                gr.Width = w;
                gr.Height = h;
                ob.Width = w;
                ob.Height = h;
            }
            t = new TextBlock { TextWrapping = TextWrapping.Wrap };
            gr.Children.Add(ob);
            gr.Children.Add(t);
            transl = new TranslateTransform(x, y);
            rot = new RotateTransform();
            sca = new ScaleTransform();
            var transforms = new TransformGroup();
            transforms.Children.Add(sca);
            transforms.Children.Add(rot);
            transforms.Children.Add(transl);
            gr.RenderTransform = transforms;
            SetAlignment(Alignment.Center);
            if (hidden)
            {
                gr.Visibility = Visibility.Hidden;
                ob.Visibility = Visibility.Hidden;
            }
            Panel.SetZIndex(gr, ++topZ);
            Canvas.Children.Add(gr);
        }

        public virtual Color Color
        {
            get => GraphWPFBase.GraphWPFBase.Invoke(() => gr.Background is SolidColorBrush b ? b.Color : Colors.Transparent);
            set => GraphWPFBase.GraphWPFBase.Invoke(() => gr.Background = WPFObjects.ColorBrush(value));
        }

        internal virtual Geometry GetInternalGeometry()
        {
            return new RectangleGeometry(WPFObjects.Rect(0, 0, Width, Height));
        }

        public double Width => GraphWPFBase.GraphWPFBase.InvokeReal(() => gr.Width);

        public double Height => GraphWPFBase.GraphWPFBase.InvokeReal(() => gr.Height);

        /// <summary>
        /// During AnimMoveTo the transform gives the animated value, so this is the current place.
        /// </summary>
        public Point LeftTop
        {
            get => GraphWPFBase.GraphWPFBase.Invoke(() => new Point(transl.X, transl.Y));
            set => MoveTo(value.X, value.Y);
        }

        public Point RightTop => GraphWPFBase.GraphWPFBase.Invoke(() => new Point(transl.X + gr.Width, transl.Y));

        public Point RightBottom => GraphWPFBase.GraphWPFBase.Invoke(() => new Point(transl.X + gr.Width, transl.Y + gr.Height));

        public Point Center
        {
            get => GraphWPFBase.GraphWPFBase.Invoke(() => new Point(transl.X + gr.Width / 2, transl.Y + gr.Height / 2));
            set => GraphWPFBase.GraphWPFBase.Invoke(() => MoveTo(value.X - gr.Width / 2, value.Y - gr.Height / 2));
        }

        public string Text
        {
            get => GraphWPFBase.GraphWPFBase.Invoke(() => t.Text);
            set
            {
                TextSetter setter = new TextSetter(value);
                setter.Target = this;
                GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyText));
            }
        }

        public bool Visible
        {
            get => GraphWPFBase.GraphWPFBase.Invoke(() => gr.Visibility == Visibility.Visible);
            set
            {
                VisibilitySetter setter = new VisibilitySetter(value);
                setter.Target = this;
                GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyVisibility));
            }
        }

        public string FontName
        {
            set
            {
                FontFamilySetter setter = new FontFamilySetter(value);
                setter.Target = this;
                GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyFontFamily));
            }
        }

        public Color FontColor
        {
            set
            {
                ForegroundSetter setter = new ForegroundSetter(value);
                setter.Target = this;
                GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyForeground));
            }
        }

        public double FontSize
        {
            set
            {
                FontSizeSetter setter = new FontSizeSetter(value);
                setter.Target = this;
                GraphWPFBase.GraphWPFBase.Invoke(new Action(setter.ApplyFontSize));
            }
        }

        /// <summary>
        /// Where the text sits in the object.
        /// </summary>
        public Alignment TextAlignment
        {
            set => GraphWPFBase.GraphWPFBase.Invoke(() => SetAlignment(value));
        }

        void SetAlignment(Alignment a)
        {
            Align(t, a);
            t.TextAlignment = t.HorizontalAlignment == HorizontalAlignment.Left ? System.Windows.TextAlignment.Left
                : t.HorizontalAlignment == HorizontalAlignment.Right ? System.Windows.TextAlignment.Right
                : System.Windows.TextAlignment.Center;
        }

        static void Align(FrameworkElement e, Alignment a)
        {
            int n = (int)a;
            e.HorizontalAlignment = n % 3 == 0 ? HorizontalAlignment.Left : n % 3 == 1 ? HorizontalAlignment.Center : HorizontalAlignment.Right;
            e.VerticalAlignment = n / 3 == 0 ? VerticalAlignment.Top : n / 3 == 1 ? VerticalAlignment.Center : VerticalAlignment.Bottom;
        }

        public void Destroy()
        {
            GraphWPFBase.GraphWPFBase.Invoke(() => Canvas.Children.Remove(gr));
        }

        public void ToFront()
        {
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                if (Panel.GetZIndex(gr) != topZ) Panel.SetZIndex(gr, ++topZ);
            });
        }

        public void ToBack()
        {
            GraphWPFBase.GraphWPFBase.Invoke(() => Panel.SetZIndex(gr, --bottomZ));
        }

        /// <summary>
        /// Ends any running AnimMoveTo, so a later move wins.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                transl.BeginAnimation(TranslateTransform.XProperty, null);
                transl.BeginAnimation(TranslateTransform.YProperty, null);
                transl.X = x;
                transl.Y = y;
            });
        }

        public void AnimMoveTo(double x, double y, double seconds)
        {
            if (seconds <= 0)
            {
                MoveTo(x, y);
                return;
            }
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                Duration d = new Duration(TimeSpan.FromSeconds(seconds));
                transl.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(x, d));
                transl.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(y, d));
            });
        }

        /// <summary>
        /// Moves child off the canvas into this object, at alignment a, under the text.
        /// </summary>
        public void AddChild(ObjectWPF child, Alignment a)
        {
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                Canvas.Children.Remove(child.gr);
                child.MoveTo(0, 0);
                Align(child.gr, a);
                gr.Children.Insert(gr.Children.IndexOf(t), child.gr);
            });
        }
    }

    public class WindowWPF
    {
        static Window Main => GraphWPFBase.GraphWPFBase.MainWindow;

        public string Caption
        {
            set => GraphWPFBase.GraphWPFBase.Invoke(() => Main.Title = value);
        }

        public bool IsFixedSize
        {
            set => GraphWPFBase.GraphWPFBase.Invoke(() => Main.ResizeMode = value ? ResizeMode.CanMinimize : ResizeMode.CanResize);
        }

        /// <summary>
        /// Sets the size of the canvas; the window fits around it.
        /// </summary>
        public void SetSize(double w, double h)
        {
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                GraphWPFBase.GraphWPFBase.MainCanvas.Width = w;
                GraphWPFBase.GraphWPFBase.MainCanvas.Height = h;
                Main.UpdateLayout();
            });
        }

        public void CenterOnScreen()
        {
            GraphWPFBase.GraphWPFBase.Invoke(() =>
            {
                Rect area = SystemParameters.WorkArea;
                Main.Left = area.Left + (area.Width - Main.ActualWidth) / 2;
                Main.Top = area.Top + (area.Height - Main.ActualHeight) / 2;
            });
        }
    }

    public static class WPFObjects
    {
        public static readonly WindowWPF Window = new WindowWPF();

        public static event Action<double> OnDrawFrame;
        /// <summary>
        /// x, y on the canvas, then 1 while the left button is down, 2 the right, else 0.
        /// </summary>
        public static event Action<double, double, int> OnMouseDown;
        public static event Action<double, double, int> OnMouseUp;
        public static event Action<Key> OnKeyDown;

        static int ButtonCode(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) return 1;
            if (e.RightButton == MouseButtonState.Pressed) return 2;
            return 0;
        }

        internal static void RaiseMouseDown(Point p, MouseEventArgs e) => OnMouseDown?.Invoke(p.X, p.Y, ButtonCode(e));

        internal static void RaiseMouseUp(Point p, MouseEventArgs e) => OnMouseUp?.Invoke(p.X, p.Y, ButtonCode(e));

        internal static void RaiseKeyDown(Key k) => OnKeyDown?.Invoke(k);

        internal static void RaiseDrawFrame(double dt) => OnDrawFrame?.Invoke(dt);

        public static void Redraw(Action a) => GraphWPFBase.GraphWPFBase.Invoke(a);

        public static Color ARGB(int a, int r, int g, int b) => Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);

        public static SolidColorBrush ColorBrush(Color c) => new SolidColorBrush(c);

        public static Rect Rect(double x, double y, double w, double h) => new Rect(x, y, w, h);
    }
}
