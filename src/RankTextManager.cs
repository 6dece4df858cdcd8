/*
 * Shows caller-supplied strings in three assigned UI Text labels, one setter each, replacing prior
 * text.
 */
using UnityEngine;
using UnityEngine.UI;


public class RankTextManager : MonoBehaviour
{

    /// <summary>
    /// Each label must be assigned before its setter runs.
    /// </summary>
    public Text txStt;
    public Text txName;
    public Text txScore;

    // Use this for initialization
    void Start()
    {

    }


    public void setStt(string strStt)
    {
        txStt.text = strStt;
    }

    public void setName(string strName)
    {
        txName.text = strName;
    }

    public void setScore(string strScore)
    {
        txScore.text = strScore;
    }

}
