/*
 * Sets up two split heads, each made of a top and a bottom HeadSplitter, using the GameState
 * sprites when they are set. A coin flip puts one head's top and the other head's bottom in front.
 * Each half then rebuilds its sprite.
 */
using UnityEngine;

public class MasterHeadSplitter : MonoBehaviour {
	public HeadSplitter leftTop;
	public HeadSplitter leftBottom;
	public HeadSplitter rightTop;
	public HeadSplitter rightBottom;

	void Start() {
		LoadHeadSprites();

		// This is a 50% chance. leftTop and rightBottom share rb, and the other two halves get its
		// opposite.
		bool rb = Random.value < 0.5f;

		leftTop.isAbove = rb;
		leftBottom.isAbove = !rb;
		rightTop.isAbove = !rb;
		rightBottom.isAbove = rb;

		leftTop.UpdateSplitness ();
		leftBottom.UpdateSplitness ();
		rightTop.UpdateSplitness ();
		rightBottom.UpdateSplitness ();
	}


	/// <summary>
	/// SetSprite must come before UpdateSplitness so the halves are cut from the chosen sprite. A
	/// null GameState sprite leaves each renderer's own sprite as the source.
	/// </summary>
	void LoadHeadSprites()
	{
		if (GameState.leftSprite != null)
		{
			leftTop.SetSprite(GameState.leftSprite);
			leftBottom.SetSprite(GameState.leftSprite);
		}
		if (GameState.rightSprite != null)
		{
			rightTop.SetSprite(GameState.rightSprite);
			rightBottom.SetSprite(GameState.rightSprite);
		}
	}
}
