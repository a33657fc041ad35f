/*
 * Shows one floating damage number. SetJumpInfo resets the item, DealWithSum fills and fans out up
 * to three digit sprites, and DealSelfChange tweens the item away and hands it back to
 * DigitJumpMgr when the move ends.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
using UnityEngine.UI;

namespace SydaTia.Game
{
/// <summary>
/// 怪物掉血数字跳动
/// </summary>
public class AtkMonsterDigitJump : MonoBehaviour
{
	public Image[] m_ImgNum;

	//位置控制

	private static readonly Vector3[] m_V3SumPos = new []{ new Vector3 (-30, 0, 0), new Vector3 (-15, 0, 0), Vector3.zero, new Vector3 (15, 0, 0), new Vector3 (30, 0, 0) };
	/// <summary>
	/// These angles pair by index with the positions above, with index 2 as the centre. Two digits
	/// use indices 1 and 3, and three digits use 0, 2 and 4, so wider numbers spread out and tilt
	/// more.
	/// </summary>
	private static readonly Vector3[] m_V3SumEu = new []{ new Vector3 (0, 0, -15), new Vector3 (0, 0, -7), Vector3.zero, new Vector3 (0, 0, 7), new Vector3 (0, 0, 15) };
	[SerializeField]
	private RectTransform m_RectTrsSelf;

	/// <summary>
	/// 为了让飘字数量的样式表现区分开
	/// </summary>
	public void SetJumpInfo (Vector2 pos, int sum)
	{
		m_RectTrsSelf.SetAsLastSibling ();
		m_RectTrsSelf.localPosition = pos;

		// Scale starts at zero, so the DOScale tween grows the item from nothing.
		m_RectTrsSelf.localScale = Vector3.zero;
		m_RectTrsSelf.localEulerAngles = Vector3.zero;

		DealWithSum (sum);

		DealSelfChange ();

	}
	/// <summary>
	/// 针对so小的。
	/// </summary>
	/// <param name="sum">Sum.</param>
	private void DealWithSum (int sum)
	{
		Log.w ("sum =" + sum);
		if (sum > 999) {
			sum = 999;
		}
		// The number is padded to three characters, so m_ImgNum needs at least three images. For
		// example, 42 becomes "042", and images 0 to 2 get Num0, Num4 and Num2.
		string str = sum.ToString ("000");

		for (int i = 0; i < str.Length; i++) {
			int curNum = int.Parse (str.Substring (i, 1));

			m_ImgNum [i].sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName ("Num" + curNum);
			m_ImgNum [i].SetNativeSize ();
		}
		// The unpadded length decides how many images stay visible, so the padding zeros are
		// hidden.
		SetStyleByShowCount (sum.ToString ().Length);
	}
	/// <summary>
	/// Sets the style by show count.
	/// </summary>
	/// <param name="showSum">Show sum.</param>
	private void SetStyleByShowCount (int showSum)
	{

		int allCount = m_ImgNum.Length;
		for (int i = 0; i < allCount; i++) {
			// Only the last showSum images stay active. For 42, images 1 and 2 show at x -15 and
			// 15, tilted -7 and 7.
			m_ImgNum [i].gameObject.SetActive (i >= allCount - showSum);
		}

		switch (showSum) {
		case 1:
			m_ImgNum [allCount - 1].rectTransform.localPosition = m_V3SumPos [2];
			m_ImgNum [allCount - 1].rectTransform.localEulerAngles = m_V3SumEu [2];
			break;
		case 2:
			for (int i = 1; i < 3; i++) {
				m_ImgNum [i].rectTransform.localPosition = m_V3SumPos [2 * i - 1];
				m_ImgNum [i].rectTransform.localEulerAngles = m_V3SumEu [2 * i - 1];
			}
			break;
		case 3:
			for (int i = 0; i < 3; i++) {
				m_ImgNum [i].rectTransform.localPosition = m_V3SumPos [2 * i];
				m_ImgNum [i].rectTransform.localEulerAngles = m_V3SumEu [2 * i];

			}
			break;
		default:
			Log.e ("showSum  =" + showSum);
			break;
		}
	}

	private void OnDisable ()
	{
		// Killing the tweens here also drops their OnComplete, so an item disabled mid-flight is
		// not recycled by that callback.
		m_RectTrsSelf.DOKill ();
	}

	private void DealSelfChange ()
	{
		float time = Random.Range (0.5f, 0.8f);
		float scale = Random.Range (1.4f, 1.8f);

		// The shared counter changes parity on every call. Even values drift right and odd values
		// drift left, by 90 to 139 units, while the item rises 30 to 49 units.
		DigitJumpMgr.m_RandomSide++;
		float offsetX = Random.Range (90, 140);
		m_RectTrsSelf.DOLocalMove (m_RectTrsSelf.localPosition + new Vector3 (DigitJumpMgr.m_RandomSide % 2 == 0 ? offsetX : -offsetX, Random.Range (30, 50), 0), time).OnComplete (() => {
			//飘血结束的时候，回收
			TSingleton<DigitJumpMgr>.S.RecycleObj (gameObject);
		});
		m_RectTrsSelf.DOScale (scale, time);

	}

}
}
