/*
 * Lists every rank after the first by cloning a template row, and marks the player's current rank
 * by moving a highlight under its row. Rows are built once in Start, and later enables only move
 * the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDescriptionPopup : MonoBehaviour
{
    [SerializeField] private RankDescription _rankdes;
    [SerializeField] private VerticalLayoutGroup _vertical;
    [SerializeField] private Transform _bound;
    private bool isLoaded = false;

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, when the rows are not built yet.
        if (!isLoaded)
            return;

        SetBound();
    }

    private void Start()
    {
        InitItem();
        InitData();
        isLoaded = true;
        SetBound();
    }

    private void InitItem()
    {
        var infos = GameData.Instance.RankData.Infos;
        // With 5 ranks and only the template present, 5 - 1 - 1 = 3 clones give 4 rows.
        var times = infos.Count - _rankdes.transform.parent.childCount - 1;
        for (int i = 0; i < times; i++)
        {
            Instantiate(_rankdes, _rankdes.transform.parent);
        }
    }

    private void InitData()
    {
        var infos = GameData.Instance.RankData.Infos;
        var parent = _rankdes.transform.parent;
        for(int i = 1; i < infos.Count; i++)
        {
            // Row i - 1 shows rank i.
            parent.GetChild(i - 1).GetComponent<RankDescription>().SetData(infos[i]);
        }
    }

    private void SetBound()
    {
        var currentIndex = GameData.Instance.GetRankIndex();
        // Rank 0 has no row, so the highlight is hidden, and otherwise it moves under row
        // currentIndex - 1 at zero offset.
        if(currentIndex == 0)
        {
            _bound.gameObject.SetActive(false);
        }
        else
        {
            _bound.gameObject.SetActive(true);
            _bound.parent = _rankdes.transform.parent.GetChild(currentIndex - 1);
            _bound.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
    }
}
