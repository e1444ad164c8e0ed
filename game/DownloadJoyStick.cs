using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// The last step of the update chain: saves the joystick's frames, named 1.png and on, in
/// joyImageLocalPath, where JoyStickOnGUI loads them from.
/// </summary>
public class DownloadJoyStick : TeldatiaUpdateTask
{
	public DownloadJoyStick(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}

	protected override void Work()
	{
		TeldatiaTrhead.Start(Download());
	}

	IEnumerator Download()
	{
		LPSDataManager _Data = LPSDataManager.Instance;
		Directory.CreateDirectory(_Data.joyImageLocalPath);

		for (int i = 1; i <= _Data.joyTotalFrame; ++i)
		{
			TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(_Data.joyImageURL + i.ToString() + ".png");
			_Helper.Send();

			while (!_Helper.isDone)
			{
				yield return null;
			}

			if (_Helper.bytes.Length > 0)
			{
				File.WriteAllBytes(_Data.joyImageLocalPath + i.ToString() + ".png", _Helper.bytes);
			}
		}
		NextTask();
	}
}
