/*
 * Fills a dialog window from a DialogWindowContext and wires up its buttons. Accept and discard
 * run the context callbacks and close the window only when the callback returns true. A missing
 * callback, or the close button, closes the window through WindowManager. Show must run before any
 * click, because Accept and Discard read the stored context.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : Window
{
	[SerializeField]
	private Button _onAccessButton;

	[SerializeField]
	private Button _onDiscardButton;

	[SerializeField]
	private Button _closeButton;

	[SerializeField]
	private Text _questionText;

	[SerializeField]
	private Text _descriptionText;

	private DialogWindowContext _context;

	public void Show(DialogWindowContext context)
	{
		// A null context leaves the texts and listeners untouched.
		if (context == null)
		{
			return;
		}
		_context = context;
		if (_questionText)
		{
			_questionText.text = XLocalization.Get(context.Question);
		}
		if (_descriptionText)
		{
			_descriptionText.text = XLocalization.Get(context.Description);
		}
		if (_onAccessButton)
		{
			if (_onAccessButton.GetComponentInChildren<Text>())
			{
				_onAccessButton.GetComponentInChildren<Text>().text = XLocalization.Get(context.AcceptButtonText);
			}
			// Listeners are added rather than replaced, so each Show call adds another listener to
			// the same button.
			if (_context.OnAccept != null)
			{
				_onAccessButton.onClick.AddListener(Accept);
			}
			else
			{
				_onAccessButton.onClick.AddListener(Close);
			}
		}
		if (_onDiscardButton)
		{
			if (_onDiscardButton.GetComponentInChildren<Text>())
			{
				_onDiscardButton.GetComponentInChildren<Text>().text = XLocalization.Get(context.DiscardButtonText);
			}
			if (_context.OnDiscard != null)
			{
				_onDiscardButton.onClick.AddListener(Discard);
			}
			else
			{
				_onDiscardButton.onClick.AddListener(Close);
			}
		}
		if (_closeButton)
		{
			_closeButton.onClick.AddListener(Close);
		}
	}

	private void Accept()
	{
		// Starts as false, so the window stays open unless the callback returns true.
		bool close = false;
		if (_context.OnAccept != null)
		{
			close = _context.OnAccept(this);
		}
		if (close)
		{
			Close();
		}
	}

	private void Discard()
	{
		bool close = false;
		if (_context.OnDiscard != null)
		{
			close = _context.OnDiscard(this);
		}
		if (close)
		{
			Close();
		}
	}

	public void Close()
	{
		WindowManager.Instance.CloseWindow(this);
	}

	protected override void Update()
	{
		base.Update();
	}
}
