/*
 * Queues web requests and cached downloads in one static list that every Call overload shares, and
 * polls that list so each finished request has its callback run once before it is disposed and
 * dropped. Each overload builds a WWW, wraps it with its callback and tag in a WebCall, and
 * returns the WWW so callers can also watch it directly. Paths starting with "/" are joined to the
 * server set on the WebService instance. FlashLocBundle flattens a LocalizationBundle into a list
 * of FlashLoc id and text pairs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
[AdvancedInspector]
public class WebService : Manager<WebService> 
{
    [SerializeField]
    [Inspect]
    private string server = string.Empty;

    /// <summary>
    /// Pending requests are static, so calls queued from anywhere are handled by whichever caller
    /// runs UpdateCalls.
    /// </summary>
    static List<WebCall> calls = new List<WebCall>();

    public static void Call(string url)
    {
        Call(url, null, null, null, null);
    }
    
    public static void Call(string url, byte[] data)
    {
        Call(url, null, data, null, null);
    }
    
	public static void Call(string url, Dictionary<string, string> header, byte[] data)
	{
		Call(url, header, data, null, null);
	}
	
    public static void Call(string url, WebServiceCallback callback, object tag = null)
    {
        Call (url, null, null, callback, tag);
    }
    
    public static void Call(string url, byte[] data, WebServiceCallback callback, object tag = null)
    {
		Call (url, null, data, callback, tag);
    }
    
    public static void Call(string url, Dictionary<string, string> header, WebServiceCallback callback, object tag = null)
    {
        Call (url, header, null, callback, tag);
    }

    public static WWW Call(string url, Dictionary<string,string> header, byte[] data, WebServiceCallback callback, object tag = null)
    {
        // Only paths rooted at "/" get the prefix, so "/scores" becomes server + "/scores";
        // absolute URLs pass through unchanged.
        if (url.StartsWith("/")) { url = WebService.Instance.server + url; }
		// A null header becomes a new dictionary. A dictionary passed by the caller keeps its own
		// Accept and Content-Type values and gets the JSON defaults only where those keys are
		// missing.
		header = header ?? new Dictionary<string, string>();
        if (!header.ContainsKey("Accept")) { header.Add("Accept", "application/json"); }
        if (!header.ContainsKey("Content-Type")) { header.Add("Content-Type", "application/json"); }
        
        var www = new WWW(url, data, header);
        
        calls.Add(new WebCall(www, callback, tag));

        return www;
    }

    public static WWW Call(string url, WebServiceCallback callback, WWWForm form, object tag)
    {
        if (url.StartsWith("/")) { url = WebService.Instance.server + url; }
        Hashtable header = form.headers;
        if (!header.ContainsKey("Accept")) { header.Add("Accept", "application/json"); }
        if (!header.ContainsKey("Content-Type")) { header.Add("Content-Type", "application/json"); }

        var www = new WWW(url, form.data, header);

        calls.Add(new WebCall(www, callback, tag));

        return www;
    }
    

    // Version
    public static WWW Call(string url, int version, WebServiceCallback callback, object tag = null)
    {
        if (url.StartsWith("/")) { url = WebService.Instance.server + url; }
        
        // Versioned overloads add no JSON headers and go through Unity's cache, which is keyed by
        // url and version.
        var www = WWW.LoadFromCacheOrDownload(url, version);

        calls.Add(new WebCall(www, callback, tag));

        return www;
    }
    
    public static WWW Call(string url, int version, uint crc, WebServiceCallback callback, object tag = null)
    {
        if (url.StartsWith("/")) { url = WebService.Instance.server + url; }
        
        var www = WWW.LoadFromCacheOrDownload(url, version, crc);

        calls.Add(new WebCall(www, callback, tag));

        return www;
    }

    // Deals with current callbacks
    private void Update()
    {
        UpdateCalls();
    }

	public static void UpdateCalls()
	{
        // Walks backwards so that RemoveAt(i) does not shift entries that have not been visited
        // yet.
        for (int i = calls.Count - 1; i >= 0; i--)
        {
            if (calls[i].WWW.isDone)
            {
                // The finally block disposes and removes a finished call even when its callback
                // throws. The exception still leaves the loop, so entries not yet checked wait for
                // the next pass.
                try 
                { 
					if (calls[i].Callback != null) 
					{ 
						calls[i].Callback(calls[i]); 
					}
                }
                finally
                {
                    calls[i].WWW.Dispose();
                    calls.RemoveAt(i);
                }
            }
        }
	}
}

public class WebCall
{ 
    private WWW www;
    private WebServiceCallback callback;
    private object tag;

    public WebCall(WWW www, WebServiceCallback callback) : this(www, callback, null) { }
    public WebCall(WWW www, WebServiceCallback callback, object tag)
    {
        this.www = www;
        this.callback = callback;
        this.tag = tag;
    }

    public WWW WWW
    {
        get { return www; }
    }

    public WebServiceCallback Callback
    {
        get { return callback; }
    }

    public object Tag
    {
        get { return tag; }
    }

    public bool CheckCall()
    {
        if (!String.IsNullOrEmpty(www.error))
        {
            UDebug.LogError ("WWW Exception: " + www.error + " : " + www.url);
            return false;
        }

        return true;
    }
}


public class FlashLoc { 
    public string locID;
    public string locText;

    public FlashLoc(string locID, string locText) 
    {
        this.locID = locID;
        this.locText = locText;
    }
}

public class FlashLocBundle {
    public string bundleID;

    private List<FlashLoc> bundle;

    public FlashLocBundle(string bundleID, LocalizationBundle bundle)
    {
        this.bundleID = bundleID; 
        SetBundle(bundle);
    }

    public List<FlashLoc> Bundle { get { return bundle; } }

    void SetBundle(LocalizationBundle locBundle)
    {
        // The list is built once from Pairs, keeping each key with its Text, so later edits to the
        // source bundle do not reach it.
        bundle = new List<FlashLoc>();
        foreach (var kvp in locBundle.Pairs)
            bundle.Add(new FlashLoc(kvp.Key, kvp.Value.Text));
    }
        
}
