using UnityEngine;

/// <summary>
/// Fields default to 0 until GF_SetLevelNumber is called.
/// </summary>
public class DefaultGame {

    /// <summary>
    /// 加法的Level1范围
    /// </summary>
    public int AddLevelOne;
    /// <summary>
    /// 加法的Level2范围
    /// </summary>
    public int AddLevelTwo;
    /// <summary>
    /// 加法的Level3范围
    /// </summary>
    public int AddLevelOne_Again;
    /// <summary>
    /// 加法的Level4范围
    /// </summary>
    public int AddLevelTwo_Again;

    /// <summary>
    /// 减法的Level1范围
    /// </summary>
    public int SubLevelOne;
    /// <summary>
    /// 减法的Level2范围
    /// </summary>
    public int SubLevelTwo;
    /// <summary>
    /// 补满分的 加法 Level1范围
    /// </summary>
    public int AddLevelOne_Sur;
    /// <summary>
    /// 补满分的 加法 Level2范围
    /// </summary>
    public int AddLevelTwo_Sur;


    /// <summary>
    /// What a game shows: the question text shared by all games, its own anchor, and the answer
    /// objects on the four buttons (Mora has three).
    /// </summary>
    protected TextMesh Que_Qustion_Text;
    protected GameObject[] ANCHORS;
    protected Component[] ANSWERS;
    /// <summary>
    /// The objects a question lays out (squares, numbers, cubes); ClearGame destroys them.
    /// </summary>
    protected System.Collections.Generic.List<GameObject> PIECES = new System.Collections.Generic.List<GameObject>();

    public DefaultGame()
	{
		
	}

    public virtual 	void InitGame()
	{

	}

	public virtual 	void HideQuestion()
	{
		foreach (GameObject anchor in ANCHORS)
			anchor.SetActiveRecursively(false);
	}

	public virtual 	void ShowQuestion()
	{
		foreach (GameObject anchor in ANCHORS)
			anchor.SetActiveRecursively(true);
	}

	public virtual void ClearGame()
	{
		foreach (GameObject piece in PIECES)
			Object.Destroy(piece);
		PIECES.Clear();
		HideQuestion();
		ShowAnswer(false);
		Que_Qustion_Text.text = string.Empty;
	}

	public virtual void ShowAnswer(bool bShow)
	{
		ShowRenderers(ANSWERS, bShow);
	}

	public virtual 	float RightScore()
	{
		return 4.5f;
	}

	/// <summary>
	/// A wrong answer costs more than a right one earns, so equal counts of each give a net loss of
	/// 1 per pair.
	/// </summary>
	public virtual 	float WrongScore()
	{
		return -5.5f;
	}

	/// <summary>
	/// Ignores both counts and always returns 0; no override is possible because the method is not
	/// virtual.
	/// </summary>
	public int GetLevel(int iRightCount, int iWorngCount)
	{
		return 0;
	}

	public virtual 	void AnswerCorrect(bool bRight)
	{
		
	}



	/// <summary>
	/// Outputs come in the same order as GF_SetLevelNumber's parameters: addition 1, 2, subtraction
	/// 1, 2, retry addition 1, 2, top-up addition 1, 2. The fields are declared in a different
	/// order, so keep both methods aligned when adding a level.
	/// </summary>
	public virtual void GF_GetLevelNumber(out int iAL1,out int iAL2,out int iSL1,out int iSL2,out int iALA1,out int iALA2,out int iALOS1,out int iALOS2 )
    {
        iAL1 = AddLevelOne;
        iAL2 = AddLevelTwo;
        iSL1 = SubLevelOne;
        iSL2 = SubLevelTwo;
        iALA1 = AddLevelOne_Again;
        iALA2 = AddLevelTwo_Again;
        iALOS1 = AddLevelOne_Sur;
        iALOS2 = AddLevelTwo_Sur;

    }

    public virtual void GF_SetLevelNumber(int iAL1, int iAL2, int iSL1, int iSL2, int iALA1, int iALA2, int iALOS1, int iALOS2)
    {
        AddLevelOne = iAL1;
        AddLevelTwo = iAL2;
        SubLevelOne = iSL1;
        SubLevelTwo = iSL2;
        AddLevelOne_Again = iALA1;
        AddLevelTwo_Again = iALA2;
        AddLevelOne_Sur = iALOS1;
        AddLevelTwo_Sur = iALOS2;
    }

    public virtual void ReleaseObject()
	{
		Que_Qustion_Text = null;
		ANCHORS = null;
		ANSWERS = null;
		PIECES.Clear();
	}

	/// <summary>
	/// Four choices with iRight at a random index, given out as iCorrect; Wrong is drawn again until
	/// all four differ, so it must be able to give three values other than iRight.
	/// </summary>
	protected static int[] BuildChoices(int iRight, System.Func<int> Wrong, out int iCorrect)
	{
		iCorrect = Random.Range(0, 4);
		int[] choices = new int[4];
		System.Collections.Generic.List<int> used = new System.Collections.Generic.List<int>();
		used.Add(iRight);
		for (int i = 0; i < 4; i++)
		{
			int v = iRight;
			while (i != iCorrect && used.Contains(v))
				v = Wrong();
			used.Add(v);
			choices[i] = v;
		}
		return choices;
	}

	protected void Setup(TextMesh question, params GameObject[] anchors)
	{
		Que_Qustion_Text = question;
		ANCHORS = anchors;
	}

	protected static void ShowRenderers(Component[] list, bool bShow)
	{
		foreach (Component c in list)
		{
			if (c != null)
				c.renderer.enabled = bShow;
		}
	}

}
