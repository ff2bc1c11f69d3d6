/*
 * Keeps an orthographic camera sized so a viewSize rectangle centred on its transform stays fully
 * visible. It re-applies on enable, on inspector edits and on every gizmo draw, so it also updates
 * in the editor. Singleton registration in Awake happens only in play mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Albeza
{
	[ExecuteInEditMode]
	public class CameraEx : Five.Singleton<CameraEx>
	{
		public Vector2 viewSize = new Vector2(10, 10);

		Camera targetCamera;

		public Camera Camera { get { return targetCamera; } }

		protected override void Awake()
		{
			if (Application.isPlaying)
			{
				base.Awake();
			}
		}

		void OnEnable() {
			Apply();
		}

		void OnValidate () 
		{
			Apply ();
		}

		void OnDrawGizmos ()
		{
			Apply ();

			Gizmos.color = Color.green;
			Gizmos.DrawWireCube (transform.position, new Vector3(viewSize.x, viewSize.y, 0.1f));
		}

		public void Apply()
		{
			var currentScene = gameObject.scene;

			if(currentScene.rootCount == 0)
			{
				return;
			}

			if (targetCamera == null) {
				targetCamera = GetComponent <Camera> ();
			}

			if (targetCamera == null)
				return;

			float currentAspect = targetCamera.aspect;
			float ratio = viewSize.x / viewSize.y;

			// A screen narrower than the view fits the width, giving x/(2·aspect): a 10x10 view at
			// aspect 0.5 gives 10. Otherwise the aspect terms cancel and the size is y/2.
			if (currentAspect < ratio) {
				targetCamera.orthographicSize = viewSize.y * ratio * (1f / targetCamera.aspect) * 0.5f;
			} else {
				targetCamera.orthographicSize = viewSize.y * currentAspect * (1f / targetCamera.aspect) * 0.5f;
			}
		}
	}
}
