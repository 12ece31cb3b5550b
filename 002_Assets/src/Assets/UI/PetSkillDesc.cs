/*
 * Shows one of two balloons at a time. Start points the second balloon's close button at its own
 * handler and shows the first balloon. Pressing either balloon, or that close button, switches
 * which one is shown.
 */
using UnityEngine;

public class PetSkillDesc : ScriptBase {

    Link<Transform>[] balloons = {
        new Link<Transform>( "balloon_01" ),
        new Link<Transform>( "balloon_02" )
    } ;


    // Use this for initialization
    void Start () {

         var btn = this.Get<tk2dButton>( "balloon_02/BtnClose", false ) ;
         if( btn != null )
             btn.messageName = "BtnCloseBallon02_Pressed" ;

         Select( 0 ) ;

    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void Select( int sel ) {
        for( int x = 0 ; x < balloons.Length ; ++x ) {
           // Only the balloon at index sel is shown; the other is hidden.
           this.Show( balloons[ x ], x == sel ) ;
        }
    }

    void balloon_01_Pressed() {
        Select( 1 ) ;
    }

    void balloon_02_Pressed() {
        Select( 0 ) ;
    }


    void BtnCloseBallon02_Pressed() {
        Select( 0 ) ;
    }
}
