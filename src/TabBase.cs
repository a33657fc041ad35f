/*
 * Base for a serializable tab whose open and close show or hide its assigned GameObject; Init and
 * OnPanelClose do nothing unless overridden.
 */
using UnityEngine;


[System.Serializable]
public class TabBase
{
    [SerializeField]
    public GameObject m_TabGameObject;
    public virtual void Init() { }

    public virtual void  OnTabOpen()
    {
        m_TabGameObject.SetActive(true);

    }
    public virtual void OnTabClose()
    {

        m_TabGameObject.SetActive(false);
    }

    public virtual void OnPanelClose() { }
}
