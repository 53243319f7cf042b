/*
 * Static helpers for scene objects: tag and hierarchy searches, point-in-collider and
 * point-in-rect tests, bulk toggling of 2D physics, reflective component copies, a resource dump
 * to a text file, and Instantiate wrappers, some of which copy the prefab's layout onto the clone.
 * getParents feeds getPath and the collider filters, while getChildrens and add drive
 * getAllChildren.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class UniGOFunc {

    /// <summary>
    /// Repeating a tag in ss repeats its objects in the result, and objects inactive in the
    /// hierarchy are skipped. FindGameObjectsWithTag throws for a tag not defined in the project.
    /// </summary>
    public static GameObject[] getAllGameObjectbyTags(string[] ss){
        List<GameObject> WordLt = new List<GameObject>();
        for (int i = 0; i < ss.Length; i++)
        {
            GameObject[] WordLt1 = GameObject.FindGameObjectsWithTag(ss[i]);
            for (int j = 0; j < WordLt1.Length; j++)
            {
                if (WordLt1[j].activeInHierarchy)
                {
                    WordLt.Add(WordLt1[j]);
                }
            }
        }
        return WordLt.ToArray();
    }

    public static bool pointInRectransform(Vector2 p, RectTransform rectTransform) {
        // The world point p is converted into the rect's local space, where rect is laid out
        // around the pivot, so Contains works whatever the rect's position, rotation or scale.
        Vector2 localPos = rectTransform.InverseTransformPoint(p);
        return rectTransform.rect.Contains(localPos);
    }

    public static GameObject[] getAllChildren (GameObject g){
        int m = 0;
        List<GameObject> l = new List<GameObject>();
        add(getChildrens(g),l);
        // Breadth-first: l doubles as the queue, and m marks the next object whose children are
        // appended. The result lists all depth-1 children, then depth 2 and so on, and excludes g
        // itself.
        while(m<l.Count){
            add(getChildrens(l[m]),l);
            m = m+1;
        }
        return l.ToArray();
    }

    public static MonoBehaviour[] getAllScripts (GameObject[] g, bool onlyEnableScript){
        List<MonoBehaviour> l = new List<MonoBehaviour>();
        foreach(GameObject go in g){
            MonoBehaviour[] ms = go.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour m in ms){
                if((!onlyEnableScript)||(onlyEnableScript && m.enabled)){
                    l.Add(m);
                }
            }
        }
        return l.ToArray();
    }

    public static Collider2D[] getAllCollider2D (GameObject[] g, bool onlyEnableScript){
        List<Collider2D> l = new List<Collider2D>();
        foreach(GameObject go in g){
            Collider2D[] ms = go.GetComponents<Collider2D>();
            foreach(Collider2D m in ms){
                if((!onlyEnableScript)||(onlyEnableScript && m.enabled)){
                    l.Add(m);
                }
            }
        }
        return l.ToArray();
    }

    public static void add (GameObject[] gs , List<GameObject> g){
        for(int i=0;i<gs.Length;i++){
            g.Add(gs[i]);
        }
    }

    public static GameObject[] getChildrens (GameObject g){
        GameObject[] gs = new GameObject[g.transform.childCount];
        for(int i=0;i<g.transform.childCount;i++){
            gs[i] = g.transform.GetChild(i).gameObject;
        }
        return gs;
    }

    public static void removeAllComponent (Transform t , Type ty){
        foreach(Component o in t.GetComponents(ty)){
            // Destroy takes effect at the end of the frame, so the components are still present
            // right after this call returns.
            Object.Destroy(o); 
        }
    }

    public static bool isColliderOverlapPoint (Transform t , Vector2 p){
        bool flag = false;
        Collider2D[] c2s = t.GetComponents<Collider2D>();
        foreach (Collider2D c2 in c2s){
            // Does not stop at the first hit; the result is true if any collider on t contains p.
            if( c2.OverlapPoint(p) ){
                flag = true;
            }
        }
        return flag;

    }

    public static bool isRectOverlapPoint (RectTransform r , Vector2 p){
        return r.rect.Contains(r.InverseTransformPoint(p));
    }
    /// <summary>
    /// Returns the first rect in array order that contains p, so overlapping rects resolve to the
    /// earliest entry. Returns null if no rect contains p.
    /// </summary>
    public static RectTransform getRectOverlapPoint (RectTransform[] rs , Vector2 p){
        foreach (RectTransform r in rs){
            if( isRectOverlapPoint(r,p) ){ return r; }
        }
        return null;

    }

    public static Component[] getAllComponents (Transform t , Type[] tys){
        List<Component> cs = new List<Component>();
        foreach(Type ty in tys){
            Component[] cos = t.GetComponents(ty);
            foreach(Component c in cos){
                cs.Add(c);
            }     
        }
        return cs.ToArray();
    }

    /// <summary>
    /// isswitch sets simulated on each Rigidbody2D and enabled on each Collider2D; other component
    /// types in cs are left alone.
    /// </summary>
    public static void enableRigidBody2D (Component[] cs , bool isswitch){
        foreach (Component c in cs){
            Rigidbody2D rb2d = c as Rigidbody2D;
            Collider2D c2d = c as Collider2D;
            if (rb2d!=null){
                rb2d.simulated = isswitch;
            }
            if (c2d!=null){
                c2d.enabled = isswitch;
            }
        }
    }
    
    public static Transform getParent(Transform t , Type ty){
        // Walks up from t's parent and returns the nearest ancestor carrying ty. t itself is never
        // tested, and t is returned when no ancestor has ty.
        for (Transform tf = t ; tf.parent!=null ; tf = tf.parent){
            if (tf.parent.gameObject.GetComponent(ty)!=null){
                return tf.parent;
            }
        }
        return t;
    }

    /// <summary>
    /// Returns t followed by its ancestors, nearest first. With ty set, the walk stops after
    /// including the first ancestor that has ty; for example, for C under B under A with ty on B,
    /// the result is C, B.
    /// </summary>
    public static Transform[] getParents(Transform t , Type ty = null){
        List<Transform> tfs = new List<Transform>();
        Transform tf = t;
        tfs.Add(tf);
        while(tf.parent!=null){
            tfs.Add(tf.parent);
            if( (ty!=null) && (tf.parent.gameObject.GetComponent(ty) != null) ){
                return tfs.ToArray();
            }
            tf = tf.parent;
        }
        return tfs.ToArray();
    }

    public static Component CopyComponent ( Component com , GameObject go){
        Type type = com.GetType();
        Component copy = go.AddComponent(type);
        // Type.GetFields() returns public fields only, so properties and non-public serialized
        // fields are not copied. Reference-type values are assigned as the same reference, not
        // cloned.
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields){
            field.SetValue(copy, field.GetValue(com));
        }
        return copy;
    }

    /// <summary>
    /// Same as the non-generic copy, then cast to T. The added component has com's runtime type,
    /// which may be a subclass of T.
    /// </summary>
    public static T CopyComponent<T> ( T com , GameObject go) where T : Component{
        Type type = com.GetType();
        Component copy = go.AddComponent(type);
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields) {
            field.SetValue(copy, field.GetValue(com));
            
        }
        return copy as T;
    }
    public static bool IsDestroyed(GameObject gameObject){ 
        // UnityEngine overloads the == opeator for the GameObject type
        // and returns null when the object has been destroyed, but 
        // actually the object is still there but has not been cleaned up yet
        // if we test both we can determine if the object has been destroyed.
        return gameObject == null && !object.ReferenceEquals(gameObject, null); 
    }

    /// <summary>
    /// Activates each direct child whose name exactly matches an entry of containObjectNames and
    /// deactivates the rest; a null list deactivates them all.
    /// </summary>
    public static void showChilds (Transform parent, string[] containObjectNames){
        for(int a=0 ; a<parent.childCount ; a++){
            Transform child = parent.GetChild(a);
            child.gameObject.SetActive(ComponentCallbackFunction.isExist(child.name , containObjectNames));
        }
    }

    /// <summary>
    /// Picks the canvas with the highest sortingOrder among the active loaded canvases. On ties the
    /// first one found is kept, and null is returned when there are none.
    /// </summary>
    public static Canvas uppderCanvas(){
        Canvas topCanvas = null;
        Canvas[] cs = GameObject.FindObjectsOfType<Canvas>();
        foreach(Canvas tc in cs){
            if((topCanvas==null)||( topCanvas.sortingOrder < tc.sortingOrder)){
                topCanvas = tc;
            }
        }
        return topCanvas;
    }

    public static void exportResourceName()												
	{
		// Creates or overwrites the file at a fixed path. Each write call adds a header with the
		// category name and object count, then one numbered line per object.
		string path = "D:/hadkf.txt";
		System.IO.StreamWriter f = System.IO.File.CreateText(path);
		write("All ",f,Resources.FindObjectsOfTypeAll(typeof(Object)));
		write("Textures ",f,Resources.FindObjectsOfTypeAll (typeof(Texture)));
		write("AudioClips ",f,Resources.FindObjectsOfTypeAll (typeof(AudioClip)));
		write("Meshes ",f,Resources.FindObjectsOfTypeAll (typeof(Mesh)));
		write("Materials ",f,Resources.FindObjectsOfTypeAll (typeof(Material)));
		write("GameObjects ",f,Resources.FindObjectsOfTypeAll (typeof(GameObject)));
		write("Components ",f,Resources.FindObjectsOfTypeAll (typeof(Component)));
		f.Close();
	}

	static void write(string name , System.IO.StreamWriter f , Object[] arrint)										
	{
		f.WriteLine("--------------------"+name+" - "+arrint.Length+"--------------------");
		for (int i=0; i<arrint.Length; i++)
		{
			f.WriteLine(i+". "+arrint[i].name + "_"+ arrint[i]);
		}
	}

    public static string getPath(Transform t){
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        Transform[] tfs = getParents(t);
        // tfs runs from t up to the root, so it is read backwards: C under B under A gives
        // "A/B/C/" before the trailing slash is removed.
        for (int i = tfs.Length-1 ; i >= 0 ; i--){
            str.Append(tfs[i].name+"/");
        }
        if(str.Length>1){
            str.Remove(str.Length-1,1);
        }
        return str.ToString();
    }

    public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) {
        return GameObject.Instantiate(prefab,position,rotation);
    }

    public static Transform Instantiate(Transform prefab, Vector3 position, Quaternion rotation) {
        return GameObject.Instantiate(prefab,position,rotation);
    }

    /// <summary>
    /// updateSameSize then copies the prefab's local position, rotation and scale onto the clone,
    /// plus the prefab's anchors and offsets if it has a RectTransform.
    /// </summary>
    public static Transform Instantiate(Transform prefab, Transform parent) {
        Transform go = GameObject.Instantiate(prefab,parent);
        updateSameSize(prefab,go);
        return go;
    }

    /// <summary>
    /// Clones through the Transform overload so the same layout copy applies, then returns the
    /// clone's RectTransform.
    /// </summary>
    public static RectTransform Instantiate(RectTransform prefab, Transform parent) {
        return Instantiate(prefab.transform,parent).GetComponent<RectTransform>();
    }

    static void updateSameSize (Transform pt,Transform st) {
        RectTransform pr = pt.GetComponent<RectTransform>();
        RectTransform sr = st.GetComponent<RectTransform>();
        // Only the prefab's RectTransform is null-checked; the clone has one whenever the prefab
        // does, since it is a copy of it.
        if(pr!=null){
            sr.offsetMax = pr.offsetMax;
            sr.offsetMin = pr.offsetMin;
            sr.anchorMin = pr.anchorMin;
            sr.anchorMax = pr.anchorMax;
        }
        st.localPosition = pt.localPosition;
        st.localRotation = pt.localRotation;
        st.localScale = pt.localScale;
    }

    public static Transform Instantiate(Transform prefab) {
        return GameObject.Instantiate(prefab);
    }
    public static Transform Instantiate(Transform prefab, Vector3 position, Quaternion rotation, Transform parent) {
        // Unlike the two-argument overload, this places the clone at the given world position and
        // rotation and copies no layout from the prefab.
        return GameObject.Instantiate(prefab, position, rotation, parent);
    }
    public static RectTransform Instantiate(RectTransform prefab, Vector3 position, Quaternion rotation, Transform parent) {
        return GameObject.Instantiate(prefab, position, rotation, parent);
    }



}
