/*
 * A tooltip for one of a part's skills. Show fades it in from zero, sets the skill icon and
 * description, and appends an unlock hint while that skill is still locked. Hide fades it out and
 * then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillDetail : MonoBehaviour
{
    public Image ImageIcon;
    public Text TextDes;
    public CanvasGroup CanvasGroup;
    public void Show(Part part, Transform upgradeItem, int idSkill)
    {
        CanvasGroup.alpha = 0f;
        gameObject.SetActive(true);
        DOTween.Kill(CanvasGroup);
        CanvasGroup.DOFade(1f, 0.2f);
        TextDes.text = TextData.GetSkillDescription(part, idSkill);
        // Skill 0 unlocks at level 10, and skills 1 and 2 unlock at ranks 1 and 2. For example, a
        // rank-1 part at level 12 shows the hint only on skill 2.
        if (idSkill == 0 && part.Level < 10)
        {
            TextDes.text += (" " + TextData.UNLOCK_SKILL);
        }

        if (idSkill == 1 && part.Rank < 1)
        {
            TextDes.text += (" " + TextData.UNLOCK_SKILL2);

        }
        if (idSkill == 2 && part.Rank < 2)
        {
            TextDes.text += (" " + TextData.UNLOCK_SKILL3);

        }

        ImageIcon.sprite = GameController.PrefabController.GetSkillSprite(part, idSkill);
    }

    public void Hide()
    {
        // Killing tweens first stops a pending fade-in. A later Show kills this fade in turn, so
        // its deactivate callback never fires.
        DOTween.Kill(CanvasGroup);
        CanvasGroup.DOFade(0f, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
