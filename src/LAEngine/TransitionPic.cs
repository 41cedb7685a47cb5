/*
 * Full-screen black overlay shown between levels and before battles, raised to the front again on
 * every drawn frame. Show blocks the player and takes one of two paths: it can show the message
 * for a fixed delay and then hide, or it can show loading text and, after 1000 ms, swap in the
 * message and set the CanHide flag. TransitionMessage carries the text and the owning
 * TransitionPic into these delayed steps. Hide runs the stored callback, then clears the flag and
 * hides the overlay.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WPFObjects;

namespace LAEngine
{
	public class TransitionMessage
	{
		public TransitionPic Transition;
		public string message;
		public TransitionMessage(string _message)
		{
			message = _message;
		}
		
		public void ShowMessageAfterDelay()
		{
			Transition.isCanHide = true;
			Transition.pic.Text = message;
		}
		
		public void ShowLoadingMessage()
		{
			Transition.pic.Visible = true;
			Transition.pic.Text = "Загрузка уровня...";
		}
		
		public void HideTransition()
		{
			Transition.Hide();
		}
		
		public void ShowMessage()
		{
			Transition.pic.Visible = true;
			Transition.pic.Text = message;
		}
	}
	
	/// <summary>
	/// Transition black image for transition between levels
	/// </summary>
	public class TransitionPic : ITransitionPic
	{
		internal RectangleWPF pic;
		
		internal bool isCanHide = false;
		
		public bool CanHide{
			get{ return isCanHide; }
		}
		
		Action proc ;
		
		/// <summary>
		/// Construct image
		/// </summary>
		public TransitionPic()
		{
			WPFObjects.WPFObjects.Redraw(()=>{
			                             	pic = new RectangleWPF(0,0,1296,768,System.Windows.Media.Colors.Black);
			                             	pic = LAEngine.ApplyFontSettings(pic) as RectangleWPF;
			                             	pic.Visible = false;});
			WPFObjects.WPFObjects.OnDrawFrame += a=>{
				LAGD.TransPic.ToFront();
			};
		}
		
		/// <summary>
		/// Show pic
		/// </summary>
		/// <param name="delay"></param>
		/// <param name="p"></param>
		public void Show(Action p = null, int delay = -1)
		{
			Show("Для продолжения нажмите ПРОБЕЛ",delay,p);
			
		}
		/// <summary>
		/// Show pic
		/// </summary>
		/// <param name="message"></param>
		/// <param name="delay"></param>
		/// <param name="p"></param>
		public void Show(string message, int delay = -1, Action p = null)
		{
			var mc = new TransitionMessage(message);
			mc.Transition = this;
			// Each Show replaces the previous callback, so only the most recent one runs on Hide.
			proc = p;
			if (LAGD.Player != null)
				LAGD.Player.isBlocked = true;
			// A delay of -1 leaves the overlay up after the message appears. For example,
			// Show("Начало боя",1000,cb) instead shows the text and calls Hide, and so cb, after
			// 1000 ms.
			if (delay != -1)
			{
				WPFObjects.WPFObjects.Redraw(
					mc.ShowMessage);
				LAEngine.DelayAction(delay,mc.HideTransition);
				
				return;
			}
			
			WPFObjects.WPFObjects.Redraw(
				mc.ShowLoadingMessage);
			LAEngine.DelayAction(1000,mc.ShowMessageAfterDelay);
		}
		
		public Action HideCallback{
			set{proc = value;}
			get{return proc;}
		}
		
		/// <summary>
		/// Hide pic
		/// </summary>
		public void Hide()
		{
			// if proc is subscribe
			if (proc != null)
				proc();
			
			isCanHide = false;
			pic.Visible = false;
		}
		
		/// <summary>
		/// Set picture to Front
		/// </summary>
		public void ToFront()
		{
			if (pic != null)
				pic.ToFront();
		}
	}
}
