/*
 * Cuts a head sprite into its top or bottom half and shows that half on this object's
 * SpriteRenderer. A caller may pass the source sprite to SetSprite before UpdateSplitness.
 * Otherwise the sprite already on the renderer is used the first time. isTop chooses which half is
 * shown, and isTop together with isAbove sets the sorting order.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadSplitter : MonoBehaviour
{
	public bool isTop;
	public bool isAbove;

	/// <summary>
	/// This is the full sprite the halves are cut from. Once it is set, later UpdateSplitness calls
	/// keep cutting from it rather than from the half already shown.
	/// </summary>
	Sprite originalSprite;

	public void SetSprite(Sprite sprite)
	{
		originalSprite = sprite;
	}

	public void UpdateSplitness()
	{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();

		if (originalSprite == null)
		{
			originalSprite = GetComponent<SpriteRenderer>().sprite;
		}

		// The rect is in texture pixels and its y counts up from the bottom. For a rect with y 0
		// and height 200, the top half is y 100 and height 100, and the bottom half is y 0 and
		// height 100.
		Rect rect = originalSprite.rect;
		// The top half pivots at its bottom centre and the bottom half at its top centre (y set to
		// 1), so both halves meet at the object's position.
		Vector2 pivotPoint = new Vector2(0.5f, 0f);

		if (isTop)
		{
			rect.y += rect.height / 2;
			rect.height = rect.height / 2;
		}
		else
		{
			rect.height = rect.height / 2;
			pivotPoint.y = 1;
		}

		// The 100 is pixels per unit. Every call builds a new Sprite.
		Sprite halfSprite = Sprite.Create(originalSprite.texture, rect, pivotPoint, 100);
		renderer.sprite = halfSprite;

		// Within a pair the top half sorts over the bottom half, and the isAbove pair sorts over
		// the other pair (3 and 1 against -3 and -1).
		if (isAbove)
		{
			if (isTop)
			{
				GetComponent<Renderer>().sortingOrder = 3;
			}
			else
			{
				GetComponent<Renderer>().sortingOrder = 1;
			}
		}
		else
		{
			if (isTop)
			{
				GetComponent<Renderer>().sortingOrder = -3;
			}
			else
			{
				GetComponent<Renderer>().sortingOrder = -1;
			}
		}
	}

}
