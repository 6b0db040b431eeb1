/*
 * Slides the upgrade button out to 128 when the turret upgrade is affordable, to 97 when it is
 * not, and back to -95 when hidden. isSelected marks a shown button that has an upgrade to offer.
 * While it is set, LateUpdate keeps the position in step with current money and hides the button
 * once the upgrade cost is no longer above 0.
 */
using UnityEngine;

public class GUIButtonUpgrade : MonoBehaviour
{
	float targetX = -95f;
	bool isSelected = false;

	public bool IsAnimating {
		get{ return targetX != transform.localPosition.x; }
	}

	public void Show()
	{
	    bool enoughToUpgrade = SceneManager.Instance.EnoughUpgradeMoney ();
        int upgradeCost = SceneManager.Instance.GetUpgradeCost();
        // If the upgrade cost is 0 or less, the target is left unchanged and the button stays
        // unselected, so Select does nothing.
        if (upgradeCost > 0)
		{
			if (enoughToUpgrade) {
				targetX = 128;
			} else {
				targetX = 97f;
			}
			isSelected = true;
        }
        else {
            isSelected = false;
        }
	}
	public void Hide()
	{
		targetX = -95f;
		isSelected = false;
	}
	
	public void Select()
	{
		// Money and the busy flag are checked again at click time, since either may have changed
		// since Show.
		if (isSelected && SceneManager.Instance.EnoughUpgradeMoney() && !SceneManager.Instance.IsWorkingOnTurret) {
			SceneManager.Instance.UpgradeTurret();
		}
	}
	public void Dock()
	{
		Vector3 pos = transform.localPosition;
		pos.x = -95f;
		transform.localPosition = pos;
	}

	void LateUpdate()
	{
		if (targetX != transform.localPosition.x) {
			Vector3 pos = transform.localPosition;
			pos.x = Mathf.MoveTowards(pos.x, targetX, 512.0f * Time.deltaTime);
			if (Mathf.Abs(pos.x - targetX) < 1) {
				pos.x = targetX;
			}
			transform.localPosition = pos;
		}

		if (isSelected) {
            int upgradeCost = SceneManager.Instance.GetUpgradeCost();
            if (upgradeCost > 0)
            {
                if (SceneManager.Instance.EnoughUpgradeMoney())
                {
                    targetX = 128;
                }
                else
                {
                    targetX = 97f;
                }
            }
            else
            {
                Hide();
            }
        }
	}
}
