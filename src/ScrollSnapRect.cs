using System;
using UnityEngine;

/// <summary>
/// The ship carousel: one page a ship. Snapping to a page selects that ship and, once the pages
/// have slid there, raises OnLerp.
/// </summary>
public class ScrollSnapRect : MonoBehaviour
{
    public static event Action OnLerp;

    [SerializeField] private Transform pagesContainer;
    [SerializeField] private float pageWidth = 1080f;
    [SerializeField] private float lerpSpeed = 10f;
    private bool lerping;
    private float lerpTo;

    void Start()
    {
        pagesContainer.localPosition = new Vector3(-PersistentSingleton<GameStatistics>.Instance.playerKind * pageWidth, 0, 0);
    }

    void Update()
    {
        if (!lerping)
            return;
        float x = Mathf.Lerp(pagesContainer.localPosition.x, lerpTo, lerpSpeed * Time.unscaledDeltaTime);
        if (Mathf.Abs(x - lerpTo) < 1f)
        {
            x = lerpTo;
            lerping = false;
        }
        pagesContainer.localPosition = new Vector3(x, 0, 0);
        if (!lerping && OnLerp != null)
            OnLerp();
    }

    public void SnapToPage(int page)
    {
        page = Mathf.Clamp(page, 0, pagesContainer.childCount - 1);
        PersistentSingleton<GameStatistics>.Instance.playerKind = page;
        // GameStatistics.Start reads the ship back from this key, so only an owned ship is kept.
        SaveInfoController save = PersistentSingleton<SaveInfoController>.Instance;
        if (save.GetGameInfoWithInteger("PlayerUnLock_" + page) > 0)
            save.SaveGameInfoWithInteger("CurrentPlayer", page);
        lerpTo = -page * pageWidth;
        lerping = true;
    }
}
