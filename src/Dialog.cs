using UnityEngine;

/// <summary>
/// Opens one panel at a time over the title or the run: first pick, select, pause and result.
/// OnCloseDialog hides whichever is open, the fortune and settings panels included.
/// </summary>
public class Dialog : MonoBehaviour
{
	[SerializeField] GameObject selectInitP,selectP,pauseP,resultP;
	// Panels opened by their own buttons (fortune, settings); only closed here.
	[SerializeField] GameObject[] otherPs;

	public void OnSelectInit()
	{
		Open(selectInitP);
	}

	public void OnSelect()
	{
		Open(selectP);
	}

	public void OnPause()
	{
		Open(pauseP);
	}

	public void OnResult()
	{
		Open(resultP);
	}

	public void OnCloseDialog()
	{
		selectInitP.SetActive(false);
		selectP.SetActive(false);
		pauseP.SetActive(false);
		resultP.SetActive(false);
		foreach(GameObject p in otherPs)
		{
			p.SetActive(false);
		}
	}

	private void Open(GameObject panel)
	{
		OnCloseDialog();
		panel.SetActive(true);
	}
}
