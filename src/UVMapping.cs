using UnityEngine;

public class UVMapping : MonoBehaviour {
	public bool isXMapping;
	public float speedOfMapping;
	float offstVal = 0;
	Vector2 _newOffset;
	Material _mat;
	// Use this for initialization
	void Start () {
		// Accessing .material gives this renderer its own material instance, so scrolling does not
		// affect others using the shared one.
		_mat = transform.GetComponent<Renderer>().material;
		_newOffset = _mat.GetTextureOffset("_MainTex");
	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows without bound; isXMapping is ignored and only y scrolls, e.g. speed 0.5
		// moves one full texture every 2 s.
		offstVal = offstVal + Time.deltaTime * speedOfMapping;
		_newOffset.y = offstVal;
		_mat.SetTextureOffset ("_MainTex", _newOffset);
	}
}
