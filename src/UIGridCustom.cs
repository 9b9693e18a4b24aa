/*
 * Lays out the child UIWidgets of this object in one row or column, spaced by padding and aligned
 * around the local origin. Reposition measures the total size, picks an offset along the main axis
 * from the alignment, then places each widget's centre, using the other alignment for the cross
 * axis. Every property setter repositions immediately.
 */
using UnityEngine;

public class UIGridCustom : CachedBehaviour
{
	public enum Orientations
	{
		Horizontal,
		Vertical
	};

	public enum HPivots
	{
		Left,
		Center,
		Right
	};

	public enum VPivots
	{
		Top,
		Middle,
		Bottom
	};
	
	[SerializeField] protected int paddingH = 10;
	[SerializeField] protected int paddingV = 10;
	[SerializeField] protected Orientations orient = Orientations.Vertical;
	[SerializeField] protected HPivots alignmentH = HPivots.Center;
	[SerializeField] protected VPivots alignmentV = VPivots.Middle;

	public int Width { get; protected set; }
	public int Height { get; protected set; }


	public Orientations Orientation
	{
		get { return orient; }
		set
		{
			orient = value;
			Reposition();
		}
	}

	public int PaddingV
	{
		get { return paddingV; }
		set
		{
			paddingV = value;
			Reposition();
		}
	}

	public int PaddingH
	{
		get { return paddingH; }
		set
		{
			paddingH = value;
			Reposition();
		}
	}

	public HPivots AlignmentH
	{
		get { return alignmentH; }
		set
		{
			alignmentH = value;
			Reposition();
		}
	}


	public VPivots AlignmentV
	{
		get { return alignmentV; }
		set
		{
			alignmentV = value;
			Reposition();
		}
	}

	[ContextMenu("Execute")]
	public void Reposition()
	{
		// Children without a UIWidget stay null; they are skipped and keep their positions.
		var items = new UIWidget[transform.childCount];
		for (var i = 0; i < transform.childCount; i++)
		{
			items[i] = transform.GetChild(i).GetComponent<UIWidget>();
		}
		var tmpW = 0;
		var tmpH = 0;
		Width = 0;
		Height = 0;

		for (var i = 0; i < items.Length; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			if (orient == Orientations.Vertical)
			{
				Width = Mathf.Max(Width, items[i].width);
				// The size along the axis is the sum of the item sizes plus the padding between
				// them, with none after the last; heights 40 and 60 with paddingV 10 give Height
				// 110.
				Height = tmpH + items[i].height;
				tmpH += items[i].height + paddingV;
			}
			else
			{
				Height = Mathf.Max(Height, items[i].height);
				Width = tmpW + items[i].width;
				tmpW += items[i].width + paddingH;
			}
		}

		float x = 0;
		float y = 0;

		if (orient == Orientations.Vertical)
		{
			switch (alignmentV)
			{
				case VPivots.Top:
					y = 0;
					break;
				case VPivots.Middle:
					// Middle centres the column on the origin; with Height 110, y is 55, so the
					// centres land at 35 and -25 and the column spans 55 to -55.
					y = Height / 2f;
					break;
				case VPivots.Bottom:
					y = Height;
					break;
			}
		}
		else
		{
			switch (alignmentH)
			{
				case HPivots.Left:
					x = 0;
					break;
				case HPivots.Center:
					// Centre shifts the row left by half its width, so a 200-wide row spans -100
					// to 100.
					x = -Width / 2f;
					break;
				case HPivots.Right:
					x = -(Width);
					break;
			}
		}
		tmpW = 0;
		tmpH = 0;
		for (var i = 0; i < items.Length; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			var pos = items[i].transform.localPosition;
			if (orient == Orientations.Vertical)
			{
				pos.y = -(tmpH + items[i].height / 2f) + y;
				tmpH += items[i].height + paddingV;
				switch (alignmentH)
				{
					case HPivots.Left:
						pos.x = items[i].width / 2f;
						break;
					case HPivots.Center:
						pos.x = 0;
						break;
					case HPivots.Right:
						pos.x = -items[i].width / 2f;
						break;
				}
			}
			else
			{
				pos.x = tmpW + items[i].width / 2f + x;
				tmpW += items[i].width + paddingH;
				switch (alignmentV)
				{
					case VPivots.Top:
						pos.y = -items[i].height / 2f;
						break;
					case VPivots.Middle:
						pos.y = 0;
						break;
					case VPivots.Bottom:
						pos.y = items[i].height / 2f;
						break;
				}
			}
			items[i].transform.localPosition = pos;
		}
	}
}
