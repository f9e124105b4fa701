/*
 * A text-entry dialog view where the caller sets title, hint, initial text and an optional length
 * limit, then gets the entry through ResultAction. OK validates the text: empty text, text over
 * MaxLength, or any surrogate character shows an error and leaves the window open. Otherwise line
 * breaks are stripped, ResultAction receives the text, DialogResult becomes true and the window
 * closes. Cancel only closes it, so DialogResult keeps its previous value.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brivivel.Utilities;
using Brivivel.UI.Controls;


namespace Brivivel.UI.Windows
{
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class SetStringWindow : ContentView , IDisposable
	{
		public SetStringWindow ()
		{
			InitializeComponent ();
		}

		public void Dispose ()
		{
			// Clears the callback before closing so the closed window no longer holds the caller's
			// handler.
			this.ResultAction = null;
			UIUtility.CloseWindow(this);
		}

		public bool DialogResult { get; set; }

		public string Title
		{
			get { return _TitleLabel.Text; }
			set { _TitleLabel.Text = value; }
		}

		public string Hint
		{
			get { return _TextLayout.Hint; }
			set { _TextLayout.Hint = value; }
		}

		public string Text
		{
			get { return _InputText.Text; }
			set { _InputText.Text = value; }
		}

		public int MaxLength
		{
			get { return _TextLayout.CharMaxLength; }
			set
			{
				_TextLayout.CharMaxLength = value;
				_TextLayout.HelperText = App.GetString( "StringLengthHint1" , value );
			}
		}

		public bool EnableCancelButton
		{
			get { return _CancelButton.IsVisible; }
			set { _CancelButton.IsVisible = value;; }
		}

		public Action<string> ResultAction { get; set; }

		private void OKButton_Click ( object sender , EventArgs e )
		{
			this.Apply();
		}

		private void CancelButton_Click ( object sender , EventArgs e )
		{
			this.Dispose();
		}

		private void Apply ()
		{
			if ( string.IsNullOrEmpty( this.Text ) )
			{
				UIUtility.ShowUserErrorMessageWindow( App.GetString( "StringLengthEmptyError" ) );
				return;
			}

			// A MaxLength of 0 means no limit; with MaxLength 10, an 11-character entry is
			// rejected.
			if ( this.MaxLength != 0 && this.Text.Length > this.MaxLength )
			{
				UIUtility.ShowUserErrorMessageWindow( App.GetString( "StringLengthError1" , this.MaxLength ) );
				return;
			}

			string text = this.Text;

			for ( int i = 0 ; i < text.Length ; i++ )
			{
				// Either half of a surrogate pair, as in most emoji, rejects the whole entry.
				if ( Char.IsSurrogate( text[i] ) )
				{
					UIUtility.ShowUserErrorMessageWindow( "申し訳ありませんが、絵文字などの特殊な文字は設定できません。" );
					return;
				}
			}

			// Line breaks are removed rather than rejected, and only after the length check, so
			// they still counted toward MaxLength.
			if ( this.Text.Contains( "\r" ) || this.Text.Contains( "\n" ) )
			{
				this.Text = this.Text.Replace( "\r\n" , string.Empty );
				this.Text = this.Text.Replace( "\r" , string.Empty );
				this.Text = this.Text.Replace( "\n" , string.Empty );
			}

			// The callback runs before DialogResult is set and before the window closes.
			this.ResultAction.Invoke(this.Text);
			this.DialogResult = true;
			this.Dispose();
		}
	}
}
