/*
 * Keeps at most one ControlGroup in a list interactive and visible, tracking whichever object
 * GUIRefocus.GetGUIFocus returns. ActiveList polls that focus each frame. When it changes,
 * ActiveList finds the group whose parent, or grandparent when InitParentNum is nonzero, is the
 * focused object and opens it through the m_FocusIndex setter; when no group matches, it disables
 * them all. ControlGroup wraps its CanvasGroup, so toggling Interactable also shows or hides the
 * group through alpha.
 */
using System.Collections.Generic;
using UnityEngine;

#region ActiveList Script

public class ActiveList : MonoBehaviour
{
    [SerializeField]
    public int InitFocusIndex;
    [SerializeField]
    public int InitParentNum;
    [SerializeField]
    public ControlGroup m_ControlGroup;
    [SerializeField]
    public ControlGroup[] m_ButtonGroups;
    private ControlGroup Current;
    private int _FocusIndex;
    private GameObject prev;
    private GameObject current;

    public int m_FocusIndex
    {
        get { return _FocusIndex; }
        set
        {
            // Opens the group only for an in-range value that differs from the current index; -1
            // or an out-of-range value just stores the index and leaves the groups unchanged.
            if (_FocusIndex != value && m_ButtonGroups.Length > value && value >= 0)
            {
                Open(m_ButtonGroups[value]);
            }
            _FocusIndex = value;
        }
    }
    public void NotFocusObj()
    {
        for (int i = 0; i < m_ButtonGroups.Length; i++)
        {
            m_ButtonGroups[i].Interactable = false;
        }
    }
    void OnEnable()
    {
        // A negative InitFocusIndex starts with every group disabled, and a non-negative one must
        // be a valid index into m_ButtonGroups.
        _FocusIndex = InitFocusIndex;
        if (_FocusIndex >= 0)
        {
            Open(m_ButtonGroups[_FocusIndex]);
        }
        else
        {
            for (int i = 0; i < m_ButtonGroups.Length; i++)
            {
                m_ButtonGroups[i].Interactable = false;
            }
        }
    }

    public void Open(ControlGroup controlGroup)
    {
        // Only the matching group becomes interactable, and its index is recorded. Passing a group
        // that is not in the list disables all of them but still makes it Current.
        for (int i = 0; i < m_ButtonGroups.Length; i++)
        {
            m_ButtonGroups[i].Interactable = (m_ButtonGroups[i] == controlGroup);
            if (m_ButtonGroups[i].Interactable)
            {
                _FocusIndex = i;
            }
        }
        Current = controlGroup;
    }
    void Update()
    {
        current = GUIRefocus.GetGUIFocus();

        if (current == null) { return; }
        if (current != prev)
        {
            // Resetting to -1 first lets the check after the loop detect that nothing matched. A
            // match then goes through the setter, which opens that group because the index moved
            // away from -1.
            m_FocusIndex = -1;
            prev = current;
            for (int i = 0; i < m_ButtonGroups.Length; i++)
            {
                if (InitParentNum == 0)
                {
                    if (m_ButtonGroups[i].transform.parent.gameObject == current)
                    {
                        m_FocusIndex = i;
                    }
                }
                else
                {
                    if (m_ButtonGroups[i].transform.parent.parent.gameObject == current)
                    {
                        m_FocusIndex = i;
                    }
                }
            }
            if (m_FocusIndex == -1)
            {
                NotFocusObj();
            }
        }

    }
}
#endregion


#region ControlGroup Script

[RequireComponent(typeof(CanvasGroup))]
public class ControlGroup : MonoBehaviour
{
    private CanvasGroup m_MyGroup;
    static List<UnityEngine.UI.Image> s_SelectableListBuffer = new List<UnityEngine.UI.Image>();

    private CanvasGroup GetGroup()
    {
        if (m_MyGroup == null)
        {
            m_MyGroup = GetComponent<CanvasGroup>();
        }
        return m_MyGroup;
    }
    public bool Interactable
    {
        get { return GetGroup().interactable; }
        set
        {
            // Alpha changes only on a real state change: enabling sets it to 1 and disabling sets
            // it to 0.
            if(GetGroup().interactable != value)
            {
                GetGroup().interactable = value;
                if (value)
                {
                    CanvasGroupUpdate(gameObject);
                }
                else
                {
                    CanvasfocusUpdate(gameObject);
                }
            }
        }
    }
    public static void CanvasGroupUpdate(GameObject parent)
    {
        // The static buffer is refilled by GetComponentsInChildren on each call and shared across
        // all instances.
        parent.GetComponentsInChildren<UnityEngine.UI.Image>(s_SelectableListBuffer);
        
        for (int i = 0; i < s_SelectableListBuffer.Count; i++)
        {
            parent.GetComponent<ControlGroup>().GetGroup().alpha = 1;
        }
    }
    public static void CanvasfocusUpdate(GameObject parent)
    {
        parent.GetComponentsInChildren<UnityEngine.UI.Image>(s_SelectableListBuffer);
        
        for (int i = 0; i < s_SelectableListBuffer.Count; i++)
        {
            parent.GetComponent<ControlGroup>().GetGroup().alpha = 0;
        }
    }
}
#endregion
