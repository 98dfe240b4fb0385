/*
 * Each press of F flips a local flag and copies it into the static MeshCut.working, turning that
 * setting on or off.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class MeshCutExample : MonoBehaviour {

		bool isWorking = false;

		// Update is called once per frame
		[MethodImpl(MethodImplOptions.NoInlining)]
		void Update (){
		
		 if(Input.GetKeyDown(KeyCode.F))
            {
			isWorking = !isWorking;
			 MeshCut.working = isWorking;
			};
		}
        
	}
