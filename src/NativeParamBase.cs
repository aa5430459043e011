/*
 * Wraps one NativeAction and serialises it as a JSON object whose action key holds the member's
 * name.
 */
using UnityEngine;
using SimpleJSON;
public class NativeParamBase {

	public NativeAction _action;
    public NativeParamBase (NativeAction action)
    {
        _action = action;
    }

    public virtual string getParamString()
    {
        JSONClass jc = new JSONClass();
        jc[NativeStringKey.action] = _action.ToString();
        return jc.ToString();
    }
}
