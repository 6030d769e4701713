/*
 * Shows one table row for a player. It activates each child visited under Parent and hands the
 * player to that child's MoPlayerWidgetBase.
 */
using UnityEngine;

public class MoDiyPlayerRow : MonoBehaviour {

    [SerializeField]
    Transform Parent;

    public void Show( PlayerInfo _info ){
        gameObject.SetActive(true);
        Parent.VisitChildren( new ShowAndPlayerInfoSetter(_info).Run );
    }

    public class ShowAndPlayerInfoSetter {

        private PlayerInfo _Info;

        public ShowAndPlayerInfoSetter( PlayerInfo _info ) {
            _Info = _info;
        }

        public void Run( Transform _widget ){

            // The child is activated before the component check, so a child without
            // MoPlayerWidgetBase stays visible and only logs an error.
            _widget.gameObject.SetActive( true );

            var playerWidgetBase = _widget.gameObject.GetComponent< MoPlayerWidgetBase >();
            if( playerWidgetBase == null ){
                Debug.LogError( "No widget base" );
                return;
            }

            playerWidgetBase.SetPlayerInfo( _Info );
        }

    }


}
