/*
 * Keeps each listed canvas matched to this object's RectTransform. Start caches the canvases'
 * RectTransforms once. Update runs only in frames after this transform has changed; it copies
 * scale, width, height and x/y position onto each canvas, then activates any canvas that is
 * inactive.
 */
using UnityEngine;

public class CanvasWorldSpaceScaler : MonoBehaviour {

	public Canvas[] canvas;
	RectTransform cr;
	RectTransform[] crs;
	// Use this for initialization
	void  Start () {
		if(canvas==null) return;
		cr = GetComponent<RectTransform>();
		crs = new RectTransform[canvas.Length];
		for(int a=0 ; a<crs.Length ; a++){
			crs[a] = canvas[a].GetComponent<RectTransform>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(canvas==null) return;
		if(transform.hasChanged){
			foreach(RectTransform crr in crs){
				updateDimension(crr);
			}
			// Cleared after syncing, so the next sync happens only when the transform changes
			// again.
			transform.hasChanged = false;
		}
	}

	void updateDimension (RectTransform crr) {
		if(!isEqual(crr.localScale,cr.localScale)){
			crr.localScale = cr.localScale;
		}

		if(cr.rect.width!=crr.rect.width){
			crr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,cr.rect.width);
		}
		if(crr.rect.height!=cr.rect.height){
			crr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,cr.rect.height);
		}
		if(!isEqual(crr.position,transform.position)){
			crr.position = new Vector3(transform.position.x,transform.position.y,crr.position.z);
		}
		if(!crr.gameObject.activeSelf){
			crr.gameObject.SetActive(true);
		}
	}

	bool isEqual(Vector3 v1,Vector3 v2){
		return (v1.x==v2.x) && (v1.y==v2.y);
	}
}
