/*
 * Calls methods by name on a view component found on the Main Camera, using reflection. Start
 * finds the view, and subclasses then call InvokeMethod, which returns null while disabled.
 */
using UnityEngine;
using System.Reflection;
using System;

public abstract class ActionController : MonoBehaviour
{

    public String Tag;

    protected MonoBehaviour GameView;

	private bool enable = true;

	/// <summary>
	/// Determines if  can work .
	/// </summary>
	/// <param name="_enable">If set to <c>true</c> enable.</param>
	public void SetEnable(bool _enable)
	{
		enable = _enable;	
	}

    protected virtual void Start()
    {
        // InvokeMethod depends on this lookup having already run.
        GameView = GameObject.Find("Main Camera").GetComponent<BaseView>();
    }

    /// <summary>
    /// 激活方法名为methodName，参数为parameters的方法.
    /// 若实际参数个数小于方法所需，则尝试不传參數再次调用，方便調試
    /// </summary>
    /// <returns>The method.</returns>
    /// <param name="methodName">Method name.</param>
    /// <param name="parameters">Parameters.</param>
    protected object InvokeMethod(string methodName, object[] parameters)
    {
        if (enable && !string.IsNullOrEmpty(methodName))
        {
            try
            {
                // Finds a public method by name on the view's runtime type and calls it with the
                // given arguments.
                return GameView.GetType().GetMethod(methodName).Invoke (GameView, parameters);
            }
            catch (TargetParameterCountException e)
            {
                // If the argument count does not match the method's signature, the same method is
                // called again with no arguments.
                return GameView.GetType().GetMethod(methodName).Invoke (GameView, new object[]{});
            }
        }else{
            return null;
        }
    }

    protected object InvokeMethod(string methodName){
        // Passes this controller's Tag and its GameObject, so a target method can take these two
        // values or, through the retry, none.
        return InvokeMethod (methodName, new object[]{Tag, gameObject});
    }

}
