/*
 * Recolors four child images of this object, found by name as area, left, right and center in
 * Awake, between a highlight color and an unselected color. OnSelect and UnSelect assume Awake has
 * already run and that all four children exist.
 */
using UnityEngine;
using UnityEngine.UI;

public  class AreaColorSet : MonoBehaviour {

    public Color height;
    public Color unselect;
   private Image arear;
   private Image leftctro;
   private Image rightctro;

   private Image center;
   
	// Use this for initialization
	void Awake () {
	 arear = transform.Find("area").GetComponent<Image>();
	 leftctro = transform.Find("left").GetComponent<Image>();
	 rightctro = transform.Find("right").GetComponent<Image>();
	 center = transform.Find("center").GetComponent<Image>();
	}
	
   public void OnSelect()
   {
       arear.color = this.height;
       leftctro.color = this.height;
       rightctro.color = this.height;
       center.color = this.height;
   }

   public void UnSelect()
   {
       arear.color = this.unselect;
       leftctro.color =this. unselect;
       rightctro.color = this.unselect;
       center.color =this. unselect;
   }
}
