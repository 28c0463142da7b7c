using UnityEngine;

/// <summary>
/// Keeps the last ScreenShotsBufferCount camera frames in a fixed ring of textures and hands them
/// out oldest first through ITextureIterator.
/// </summary>
[RequireComponent(typeof(Camera))]
public class ScreenCapture : MonoBehaviour, ITextureIterator
{

	public RenderTexture targetTexture;
	private float CurrentScreenRender;
	public int EveryScreenRender = 1;
	public int ScreenShotsBufferCount = 1;
	public bool recordBeginning;
	private int ScreenStartMarker  = 0;
	private int ScreenMarker;
	public bool useAlpha;

	private int screenShotWidth;
	private int screenShotHeight;
	private bool isRecording;

	private bool isFullFilled;

	private Texture2D[] screenShots; //Скрины должны быть одинакового размера что в в игре, то если ты захотел сделать чуть больше или меньше скрин, то нужно будет добавлять обработку, сейчас ее нету.

	private Camera _theCamera;
	private float screenDecKoef = 1f;

	private Camera theCamera
	{
		
		get {
			if (_theCamera == null)
			{
				_theCamera = GetComponent<Camera>();
			}
			return _theCamera;
			}

	}

	public void Init()
	{
		UnAssignCameraTexture();
		
		// The textures of an earlier Init are released before the ring is made again.
		if (screenShots != null)
		{
			for (int i = 0; i < screenShots.Length; i++)
			{
				Destroy(screenShots[i]);
			}
		}

		// The ring size is fixed here, so a new ScreenShotsBufferCount takes effect only after
		// Init runs again.
		screenShots = new Texture2D[ScreenShotsBufferCount];


		//Размер скринов одинаков, для больших размеров, нужно будет сделать доп.обработку.
		screenShotWidth =targetTexture.width;
		screenShotHeight = targetTexture.height;

		// ARGB32 keeps alpha at 4 bytes per pixel; RGB24 drops it and uses 3.
		TextureFormat format = TextureFormat.ARGB32;
		if (!useAlpha)
		{
			format = TextureFormat.RGB24;
		}

		for (int i = 0; i < ScreenShotsBufferCount; i++)
		{
			screenShots[i] = new Texture2D(screenShotWidth, screenShotHeight, format, false);
		}
	}

	private void UnAssignCameraTexture()
	{
		RenderTexture.active = null;
		theCamera.targetTexture = null;
	}



	public void StartRecording(float delay)
	{
		Invoke("StartRecording", delay);
	}


	private void StartRecording()
	{
		ScreenStartMarker = 0;
		ScreenMarker = ScreenStartMarker;
		
		isRecording = true;

		// The countdown falls by 60/targetFrameRate + 0.001 per frame. With EveryScreenRender 4 at
		// 60 fps it falls by 1.001 and captures every 4th frame. At 30 fps it falls by 2.001 and
		// captures every 2nd frame, so both capture 15 frames per second. The engine's default
		// of -1 (no target set) counts as 60 fps.
		CurrentScreenRender = 0;
		isFullFilled = false;

		//От FPS перезапись кадров будет происходить не в туже секунду в разных устройствах. EveryScreenRender - будет более точным
		screenDecKoef = Application.targetFrameRate > 0 ? 60f / (float)Application.targetFrameRate : 1f;
	}

	public void StopRecording()
	{
		isRecording = false;

		UnAssignCameraTexture();
	}



	void LateUpdate()
	{
		if (!isRecording)
		{
			return ;
		}

		// With recordBeginning set, capturing stops once the ring is full, which keeps the first
		// frames. Otherwise the oldest frame is overwritten.
		if (!isFullFilled ||!recordBeginning){
			if (CurrentScreenRender <= 0)
			{
				// The camera renders into targetTexture only for this capture and is then
				// released, so normal screen rendering goes on.
				theCamera.targetTexture = targetTexture;
				RenderTexture.active = targetTexture;
				theCamera.Render();
				// ReadPixels copies from RenderTexture.active, so it must run while targetTexture
				// is active. The pixels reach the GPU only after Apply in ApplyTextures.
				screenShots[ScreenMarker].ReadPixels(new Rect(0, 0, screenShotWidth, screenShotHeight), 0, 0, false);
				RenderTexture.active = null;
				theCamera.targetTexture = null;

				ScreenMarker = GetNextCycleIndex(ScreenMarker);
				if (isFullFilled)
				{
					ScreenStartMarker = GetNextCycleIndex(ScreenMarker);
				}

				// When the marker wraps to 0 the ring is full, and TexturesCount then returns the
				// whole buffer.
				if (ScreenMarker == 0)
				{
					isFullFilled = true;
				}
				CurrentScreenRender = EveryScreenRender;
			}
			CurrentScreenRender -= screenDecKoef * 1 + 0.001f;


		}
	}


	int GetNextCycleIndex(int index)
	{
		index++;
		if (index >= ScreenShotsBufferCount)
		{
			index = 0;
		}
		return index;
	}

	/// <summary>
	/// Once the ring is full, logical index 0 is the slot about to be overwritten, which holds the
	/// oldest frame. With 5 slots and marker 2, index 0 maps to 2 and index 4 maps to 1. The wrap
	/// is subtracted once, so index must be below the buffer size.
	/// </summary>
	int GetIndex(int index)
	{
		if (isFullFilled)
		{
			index += ScreenMarker;
		}
		if (index >= ScreenShotsBufferCount)
		{
			index -= ScreenShotsBufferCount;
		}
		return index;
	}


	/// <summary>
	/// Copies textureCombine onto every frame, starting offsetY rows below the top edge and at the
	/// left edge, clipped to the overlay's size, then uploads each frame.
	/// </summary>
	public void ApplyTextures(int offsetY = 0, Texture2D textureCombine = null)
	{
		Texture2D itteratorTexture;
		for (int i = 0; i < TexturesCount(); i++)
		{
			itteratorTexture = GetTexture(i);

			if (textureCombine!= null)
			{
				int Hcounter = 0;
				int Wcountetr = 0;
				for(int h = itteratorTexture.height -1; h >= 0; h--)
				{
					Wcountetr = 0;
					if (itteratorTexture.height - h > offsetY)
					{
						for(int w = 0; w < itteratorTexture.width; w++)
						{

							if (Hcounter - offsetY < textureCombine.height &&  Wcountetr < textureCombine.width)
							{
								itteratorTexture.SetPixel(w, h, textureCombine.GetPixel(Wcountetr, textureCombine.height - Hcounter - 1 + offsetY));
							}
							Wcountetr++;
						}
					}
					Hcounter++;
				}

			}
			itteratorTexture.Apply(false);
		}
	}


	/// <summary>
	/// Does the same overlay without an offset, one texture per frame, so the per-pixel work is
	/// spread over several frames.
	/// </summary>
	public System.Collections.IEnumerator ApplyTexturesFramed(Texture2D textureCombine)
	{
		for(int i  = 0; i  < TexturesCount(); i ++)
		{
			Texture2D tex = GetTexture(i);


			if (textureCombine != null)
			{
				int  pixelHightCounter = 0;
				for(int pixelHight = tex.height -1; pixelHight >= 0; pixelHight--)
				{
					int pixelWidthCounter = 0; 
					for(int pixelWidth = 0; pixelWidth < tex.width; pixelWidth++)
					{
						
						if (pixelHightCounter<  textureCombine.height &&  pixelWidthCounter < textureCombine.width)
						{
							
							tex.SetPixel(pixelWidth, pixelHight, textureCombine.GetPixel(pixelWidthCounter, textureCombine.height - pixelHightCounter - 1));
						}
						pixelWidthCounter++;
					}
					pixelHightCounter++;
				}
				
			}
			tex.Apply(false);
			yield return new WaitForEndOfFrame();

		}

	}

	public int TexturesCount()
	{
		// Until the ring fills, the count is the number of frames captured so far.
		return isFullFilled ? ScreenShotsBufferCount : ScreenMarker;
	}

	public Texture2D GetTexture(int index)
	{
		return screenShots [GetIndex (index)];
	}



}
