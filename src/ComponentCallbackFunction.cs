/*
 * Decides whether a contact callback should fire. It matches the other collider's Transform, or
 * its whole parent chain when affectToParent is set, along with their tags, against the
 * component's ignore and accept lists. The remaining helpers do the array matching and are also
 * used for name lookups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ComponentCallbackFunction{

    public static bool isInvokable(ColliderCallbackInterface _object, Collider2D col){

        Transform[] ignoreTF = _object.ignoreTransforms;
        Transform[] acceptTF = _object.acceptTransforms;

        string[] ignoreTags = _object.ignoreTags;
        string[] acceptTags = _object.acceptTags;

        // Without affectToParent, only the collider's own Transform is tested. With it, a hit on
        // any ancestor counts; for example, ignoring a root Transform ignores every collider below
        // it.
        Transform[] colTrans = new Transform[] {col.transform};
        if (_object.affectToParent){
            colTrans = UniGOFunc.getParents(col.transform);
        }

        string[] colTags = getTags(colTrans);

        bool isIgnoreTransform = ignoreTF!=null && ignoreTF.Length != 0;
        bool isIgnoreTag = ignoreTags!=null && ignoreTags.Length != 0;

        // Any non-empty ignore list makes the accept lists irrelevant: the contact passes unless
        // it matches an ignored Transform or tag.
        if(isIgnoreTransform || isIgnoreTag){
            if (isIgnoreTransform && isCollide(ignoreTF,colTrans)){
                return false;
            }
            if (isIgnoreTag && isExist (colTags , ignoreTags )){
                return false;    
            }
            return true;
        }else{
            bool isAcceptTransform = acceptTF!=null && acceptTF.Length != 0;
            bool isAcceptTag = acceptTags!=null && acceptTags.Length != 0;

            if (isAcceptTransform && isCollide(acceptTF , colTrans)){
                return true;
            }
            if (isAcceptTag && isExist (colTags , acceptTags)){
                return true;    
            }
            // When no list is set at all, every contact passes; when an accept list is set, only
            // matches pass.
            if ((!isAcceptTransform)&&(!isAcceptTag)){
                return true;
            }
        }
        return false;
    }

    public static bool isCollide(Transform[] tfs1 , Transform[] tfs2){

        if(tfs1==null || tfs2==null) return false;

        foreach(Transform t1 in tfs1){
            foreach(Transform t2 in tfs2){

              if(t1==t2) return true;

            }
        }
        return false;
    }

    public static string[] getTags(Transform[] tfs){

        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

        foreach(Transform tf in tfs){
            // Untagged objects report "Untagged", so that tag is collected too and can be matched
            // by name.
            if( (tf.tag != null) && (tf.tag.Length!=0) ){
                temp.Add(tf.tag);
            }
        }

        return temp.ToArray();

    }

    public static bool isExist(string _tag , Transform[] tfs){

        if( (tfs==null) || (_tag==null) || (_tag.Trim().Length==0) ){
            return false;
        }

        foreach(Transform tf in tfs){
            if(tf.tag.Equals(_tag)){
                return true;
            }
        }
        return false;
    }

    public static bool isExist(string _tag , string[] _tags){
        // Null, empty or whitespace-only tags never match, even if the list holds the same blank
        // string.
        if( (_tags==null) || (_tag==null) || (_tag.Trim().Length==0) ){
            return false;
        }
        foreach(string t in _tags){
            if(t.Equals(_tag)){
                return true;
            }
        }
        return false;
    }

    public static bool isExist(string[] _tgs , string[] _tags){
        foreach(string _tag in _tgs){
            if(isExist(_tag,_tags)){
                return true;
            }        
        }
        return false;
    }

}
