/*
 * Shows one message in two labels, _Message and _Message_Shadow, which are given the same text,
 * and binds the view to the message's member.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShadowTextBlock : ContentView, IDisposable
	{
		public ShadowTextBlock()
		{
			InitializeComponent();
		}

		public void Dispose()
		{
			BindingContext = null;
		}


		public string Text
		{
			get { return _Message.Text; }
			// Both labels are written so they never show different text; the getter reads only
			// _Message.
			private set
			{
				_Message.Text = value;
				_Message_Shadow.Text = value;
			}
		}


		public void SetData(Model.Game.Data.CheeringMessageData messageData)
		{
			Text = messageData.MessageText;
			BindingContext = messageData.Member;
		}

		public void Clear()
		{
			Text = string.Empty;
			// This resets the same state that SetData sets.
			BindingContext = null;
		}
	}
}
