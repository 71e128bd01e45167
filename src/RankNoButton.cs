/*
 * Latches Flag to true on Push; nothing in this class ever sets it back to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankNoButton : MonoBehaviour
{
    private bool flag;

    public bool Flag
    {
        get { return flag; }
    }

    // Use this for initialization
    void Start()
    {
        flag = false;
    }

    public void Push()
    {
        flag = true;
    }
}
