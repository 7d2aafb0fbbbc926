/*
 * Pages through the leaderboard rows, one row per entry of list. Each page change resets every row
 * to its waiting state and requests that page's ranks.
 */
using UnityEngine;

public class HALL_LIST : MonoBehaviour 
{
    public int _currentPage;
    public HALL_CELL[] list;
    public int list_length = 5;

    void Start()
    {
        list_length = list.Length;
    }

    public void OnEnable()
    {
        _currentPage = 0;
        Rebuild();
    }

    public void Rebuild()
    {
        Set_Page(_currentPage);
    }

    public void Set_Page(int idx)
    {
        for (int i = 0; i < list_length; ++i)
        {
            list[i].ready_forwaitserver();
            list[i].idx  = i;
            // Ranks are numbered across pages, e.g. page 2 with 5 rows asks for ranks 11 to 15.
            list[i].rank = i + 1 + (idx * list_length);
            list[i].request_rank(i + 1 + (idx * list_length));
        }
    }

    public void UP()
    {
        _currentPage--;
        if (_currentPage < 0)
            _currentPage = 0;
        Rebuild();
    }

    public void DOWN()
    {
        _currentPage++;
        // Pages stop at 20, so with 5 rows the last reachable ranks are 101 to 105.
        if (_currentPage > 20)
            _currentPage = 20;
        Rebuild();
    }
}
