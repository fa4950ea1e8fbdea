/// <summary>
/// Holds briefing content. A Lecture pairs an optional desk object with a caption and a text. The
/// string constructor copies one string into all nine language slots, and the properties read the
/// slot for the current language. A Briefing gives the environment index, the three character enums
/// and the ordered lectures. BriefingCamera shows those lectures one by one as _phase advances.
/// </summary>
public class Lecture
{
	private LocalizedText _caption;
	private LocalizedText _text;

	public DESK_OBJECT deskObject = DESK_OBJECT.NO;

	public Lecture(DESK_OBJECT deskObject, string caption, string text)
	{
		this.deskObject = deskObject;

		_caption = new LocalizedText(caption, caption, caption, caption, caption, caption, caption, caption, caption);
		_text = new LocalizedText(text, text, text, text, text, text, text, text, text);
	}

	public Lecture(DESK_OBJECT deskObject, LocalizedText caption, LocalizedText text)
	{
		this.deskObject = deskObject;

		_caption = caption;
		_text = text;
	}

	public string caption
	{
		get
		{
			return _caption.values[(int)Localization_APvDZ.language];
		}
	}

	public string text
	{
		get
		{
			return _text.values[(int)Localization_APvDZ.language];
		}
	}
}

public class Briefing
{
	public int environmentID;

	public LECTURER lecturer = LECTURER.NO;
	public LISTENER_1 listener_1 = LISTENER_1.NO;
	public LISTENER_2 listener_2 = LISTENER_2.NO;

	public Lecture[] lectures;

	public Briefing(int environmentID, LECTURER lecturer, LISTENER_1 listener_1, LISTENER_2 listener_2, Lecture[] lectures)
	{
		this.environmentID = environmentID;

		this.lecturer = lecturer;
		this.listener_1 = listener_1;
		this.listener_2 = listener_2;

		this.lectures = lectures;
	}
};
