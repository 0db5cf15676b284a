/// <summary>
/// A JSON-serializable command carrying a filter duration and a color; UICameraFilterCommand only
/// adds an empty constructor.
/// </summary>
public class UICameraFilterCommandBase : uFrame.MVVM.IJSonSerializable
{
	private float _Duration;
	private UnityEngine.Color _Color;

	public UICameraFilterCommandBase()
	{
	}


	public float Duration
	{
		get { return _Duration; }
		set { _Duration = value; }
	}

	public UnityEngine.Color Color
	{
		get { return _Color; }
		set { _Color = value; }
	}

	/// <summary>
	/// Only Duration goes into the JSON and Color is left out, so Deserialize restores Duration and
	/// leaves Color as it was.
	/// </summary>
	public virtual string Serialize()
	{
		var n = new uFrame.Json.JSONClass();

		n.Add("Duration", new uFrame.Json.JSONData(Duration));


		return n.ToString();
	}

	public virtual void Deserialize(string json)
	{
		var n = uFrame.Json.JSON.Parse(json);
		if (n["Duration"] != null)
		{
			Duration = n["Duration"].AsFloat;
		}

	}
}

public class UICameraFilterCommand : UICameraFilterCommandBase
{
	public UICameraFilterCommand()
	{
	}
}
