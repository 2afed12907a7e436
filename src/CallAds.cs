using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class CallAds : MonoBehaviour {
    /// <summary>
    /// Unity calls Start once, before this component's first frame update, so the
    /// AdBannerObserver.Initialize call runs just that once.
    /// </summary>
    public virtual void Start() => AdBannerObserver.Initialize();
    public virtual void Update() {
    }

    public virtual void Main() {
    }
}
