/*
 * Shows a pet value as a whole number capped at 99, both as text and as the fill rate of a gauge
 * sprite, and tints the text by the band the value falls in. Set truncates and caps the value,
 * stores it, recolors the text and then writes the label and the gauge.
 */
using UnityEngine;

public class PetGauge : ScriptBase {

    Vector3 startPos ;
    Link<UITextMesh> number = new Link< UITextMesh >( "State/StateBg/TextMesh" ) ; 
    Link<tk2dFillUpSprite> gauge = new Link<tk2dFillUpSprite>( "Gauge" ) ;
    /// <summary>
    /// -1 means no value has been set yet.
    /// </summary>
    int curval = -1 ;

    void Start () {
        startPos = transform.position ;
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void Set( float val, bool ani ) {
        int newVal = (int)val ;
        // Only the upper end is capped, so negative input passes through unchanged.
        if( newVal > 99 ) newVal = 99 ;
        if( curval != newVal && curval != -1 && ani == true ) {
            bool up = curval < newVal ;
       }
       curval = newVal ;
       UpdateColor() ;
       if( Check( number ) ) { Get( number ).text = newVal.ToString() ; Get( number ).Commit() ; }
       // The rate runs from 0 to 1 over the 0–99 range; for example, Set(45.7) truncates to 45 and
       // gives a rate of 45/99, about 0.45.
       Get( gauge ).Rate = (float)newVal / 99.0f ;
    }

    public void Set( float val ) {
        Set( val, true ) ;
    }


    void UpdateColor() {
        if( Check( number ) == false ) return ;
        // The bands are below 30, 30 to 49, 50 to 79, and 80 or more, which gets white.
        if( curval < 30 ) {
            Get( number ).color = new Color32( 105, 46, 110, 255 ) ;
        } else if( curval < 50 ) {
            Get( number ).color = new Color32( 75, 105, 159, 255 ) ;
        } else if( curval < 80 ) {
            Get( number ).color = new Color32( 255, 228, 0, 255 ) ;
        } else {
            Get( number ).color = new Color32( 255, 255, 255, 255 ) ;
        }
    }


}
