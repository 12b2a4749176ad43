/*
 * Gives every derived component a flat set of size, edge, center, position, rotation, scale, color
 * and transition helpers, each of which calls a GameObject extension method on this component's
 * own gameObject. No state is kept here, so every result and side effect comes from those
 * extension methods. The wrappers only spare derived classes from writing gameObject first.
 * Optional add flags default to false and are passed on exactly as given.
 */
using UnityEngine;


namespace Base
{
    public abstract class BaseMonoBehaviour : MonoBehaviour
    {

		/// <summary>
		/// 2D size, center and edge getters. Each returns whatever its GameObject extension
		/// computes, with nothing cached between calls.
		/// </summary>
		public Vector2 GetSize2D()
		{
			return this.gameObject.GetSize2D();
		}

		public Vector2 GetCenter2D()
		{
			return this.gameObject.GetCenter2D();
		}

		public float GetCenter2DX()
		{
			return this.gameObject.GetCenter2DX();
		}

		public float GetCenter2DY()
		{
			return this.gameObject.GetCenter2DY();
		}

		public float GetLeft2D()
		{
			return this.gameObject.GetLeft2D();
		}

		public float GetRight2D()
		{
			return this.gameObject.GetRight2D();
		}

		public float GetBottom2D()
		{
			return this.gameObject.GetBottom2D();
		}

		public float GetTop2D()
		{
			return this.gameObject.GetTop2D();
		}

		/// <summary>
		/// 2D setters for the center, a single center axis or one edge. The float overload lets
		/// callers set a center without building a Vector2; what moving an edge does is left
		/// entirely to the extension.
		/// </summary>
		public void SetCenter2D(Vector2 center)
		{
			this.gameObject.SetCenter2D(center);
		}

		public void SetCenter2D(float x, float y)
		{
			this.gameObject.SetCenter2D(x, y);
		}

		public void SetCenter2DX(float x)
		{
			this.gameObject.SetCenter2DX(x);
		}

		public void SetCenter2DY(float y)
		{
			this.gameObject.SetCenter2DY(y);
		}

		public void SetLeft2D(float left)
		{
			this.gameObject.SetLeft2D(left);
		}

		public void SetRight2D(float right)
		{
			this.gameObject.SetRight2D(right);
		}

		public void SetBottom2D(float bottom)
		{
			this.gameObject.SetBottom2D(bottom);
		}

		public void SetTop2D(float top)
		{
			this.gameObject.SetTop2D(top);
		}

		/// <summary>
		/// 2D color setters and getters; SetColor2DAlpha hands its add flag to the extension
		/// untouched.
		/// </summary>
		public void SetColor2D(Color color)
		{
			this.gameObject.SetColor2D(color);
		}

		public void SetColor2DRGB(float r, float g, float b)
		{
			this.gameObject.SetColor2DRGB(r, g, b);
		}

		public void SetColor2DAlpha(float a, bool add = false)
		{
			this.gameObject.SetColor2DAlpha(a, add);
		}

		public Color GetColor2D()
		{
			return this.gameObject.GetColor2D();
		}

		public float GetColor2DAlpha()
		{
			return this.gameObject.GetColor2DAlha();
		}

		/// <summary>
		/// 3D versions of the getters above, which add a Z center and front and back edges to the
		/// 2D set.
		/// </summary>
		public Vector3 GetSize()
		{
			return this.gameObject.GetSize();
		}

		public Vector3 GetCenter()
		{
			return this.gameObject.GetCenter();
		}

		public float GetCenterX()
		{
			return this.gameObject.GetCenterX();
		}

		public float GetCenterY()
		{
			return this.gameObject.GetCenterY();
		}

		public float GetCenterZ()
		{
			return this.gameObject.GetCenterZ();
		}

		public float GetLeft()
		{
			return this.gameObject.GetLeft();
		}

		public float GetRight()
		{
			return this.gameObject.GetRight();
		}

		public float GetBottom()
		{
			return this.gameObject.GetBottom();
		}

		public float GetTop()
		{
			return this.gameObject.GetTop();
		}

		public float GetFront()
		{
			return this.gameObject.GetFront();
		}

		public float GetBack()
		{
			return this.gameObject.GetBack();
		}

		/// <summary>
		/// 3D setters matching the getters, including Z-axis and front and back edge variants, all
		/// forwarded without changes.
		/// </summary>
		public void SetCenter(Vector3 center)
		{
			this.gameObject.SetCenter(center);
		}

		public void SetCenter(float x, float y, float z)
		{
			this.gameObject.SetCenter(x, y, z);
		}

		public void SetCenterX(float x)
		{
			this.gameObject.SetCenterX(x);
		}

		public void SetCenterY(float y)
		{
			this.gameObject.SetCenterY(y);
		}

		public void SetCenterZ(float z)
		{
			this.gameObject.SetCenterZ(z);
		}

		public void SetLeft(float left)
		{
			this.gameObject.SetLeft(left);
		}

		public void SetRight(float right)
		{
			this.gameObject.SetRight(right);
		}

		public void SetBottom(float bottom)
		{
			this.gameObject.SetBottom(bottom);
		}

		public void SetTop(float top)
		{
			this.gameObject.SetTop(top);
		}

		public void SetFront(float front)
		{
			this.gameObject.SetFront(front);
		}

		public void SetBack(float back)
		{
			this.gameObject.SetBack(back);
		}

		/// <summary>
		/// Transition calls forwarded to the GameObject; RemoveWithTransition passes both destroy
		/// flags through as given.
		/// </summary>
		public void TransitionIn()
		{
			this.gameObject.TransitionIn();
		}

		public void IsOnTransitionIn()
		{
			this.gameObject.IsOnTransitionIn();
		}

		public void TransitionOut()
		{
			this.gameObject.TransitionOut();
		}

		public void IsOnTransitionOut()
		{
			this.gameObject.IsOnTransitionOut();
		}

		public void RemoveWithTransition(bool destroyOnEnd, bool destroyIfNoTransition)
		{
			this.gameObject.RemoveWithTransition(destroyOnEnd, destroyIfNoTransition);
		}
		
		/// <summary>
		/// Getters for position, scale and rotation as whole vectors, single axes or XY pairs, each
		/// read through the extension.
		/// </summary>
		public Vector3 GetPos()
		{
			return this.gameObject.GetPos();
		}

		public float GetPosX()
		{
			return this.gameObject.GetPosX();
		}

		public float GetPosY()
		{
			return this.gameObject.GetPosY();
		}

		public Vector2 GetPosXY()
		{
			return this.gameObject.GetPosXY();
		}

		public float GetPosZ()
		{
			return this.gameObject.GetPosZ();
		}

		public Vector3 GetScale()
		{
			return this.gameObject.GetScale();
		}

		public float GetScaleX()
		{
			return this.gameObject.GetScaleX();
		}

		public float GetScaleY()
		{
			return this.gameObject.GetScaleY();
		}

		public Vector2 GetScaleXY()
		{
			return this.gameObject.GetScaleXY();
		}

		public float GetScaleZ()
		{
			return this.gameObject.GetScaleZ();
		}

		public Vector3 GetRot()
		{
			return this.gameObject.GetRot();
		}

		public float GetRotX()
		{
			return this.gameObject.GetRotX();
		}

		public float GetRotY()
		{
			return this.gameObject.GetRotY();
		}

		public float GetRotZ()
		{
			return this.gameObject.GetRotZ();
		}

		/// <summary>
		/// Position setters; each passes its add flag on as given and lets the extension decide how
		/// it is applied.
		/// </summary>
		public void SetPosX(float x, bool add = false)
		{
			this.gameObject.SetPosX(x, add);
		}
		public void SetPosXY(float x, float y, bool add = false)
		{
			this.gameObject.SetPosXY(x, y, add);
		}
		public void SetPosXY(Vector2 scale, bool add = false)
		{
			this.gameObject.SetPosXY(scale, add);
		}
		public void SetPosY(float y, bool add = false)
		{
			this.gameObject.SetPosY(y, add);
		}
		public void SetPosZ(float z, bool add = false)
		{
			this.gameObject.SetPosZ(z, add);
		}
		public void SetPos(Vector3 pos, bool add = false)
		{
			this.gameObject.SetPos(pos, add);
		}
		
		public void SetPos(float x, float y, float z, bool add = false)
		{
			this.gameObject.SetPos(x,y,z, add);
		}

		/// <summary>
		/// Rotation setters in the same whole-vector and single-axis forms, with add forwarded as
		/// given.
		/// </summary>
		public void SetRotX(float x, bool add = false)
		{
			this.gameObject.SetRotX(x, add);
		}
		public void SetRotY(float y, bool add = false)
		{
			this.gameObject.SetRotY(y, add);
		}
		public void SetRotZ(float z, bool add = false)
		{
			this.gameObject.SetRotZ(z, add);
		}
		public void SetRot(Vector3 rot, bool add = false)
		{
			this.gameObject.SetRot(rot, add);
		}
		
		public void SetRot(float x, float y, float z, bool add = false)
		{
			this.gameObject.SetRot(x,y,z, add);
		}
		/// <summary>
		/// Scale setters with single-axis, XY-pair and whole-vector overloads, again forwarding add
		/// unchanged.
		/// </summary>
		public void SetScaleX(float x, bool add = false)
		{
			this.gameObject.SetScaleX(x, add);
		}
		public void SetScaleXY(float x, float y, bool add = false)
		{
			this.gameObject.SetScaleXY(x, y, add);
		}
		public void SetScaleXY(Vector2 scale, bool add = false)
		{
			this.gameObject.SetScaleXY(scale, add);
		}
		public void SetScaleY(float y, bool add = false)
		{
			this.gameObject.SetScaleY(y, add);
		}
		public void SetScaleZ(float z, bool add = false)
		{
			this.gameObject.SetScaleZ(z, add);
		}
		public void SetScale( Vector3 scale, bool add = false)
		{
			this.gameObject.SetScale(scale, add);
		}
		
		public void SetScale( float x, float y, float z, bool add = false)
		{
			this.gameObject.SetScale(x,y,z, add);
		}
		
		/// <summary>
		/// Color calls without the 2D suffix, parallel to the 2D color group and forwarded to a
		/// separate family of extensions.
		/// </summary>
		public void SetColor( Color color)
		{
			this.gameObject.SetColor(color);
		}
		
		public void SetColorRGB(float r, float g, float b)
		{
			this.gameObject.SetColorRGB(r,g,b);
		}
		
		public void SetColorAlpha(float a, bool add = false)
		{
			this.gameObject.SetColorAlpha(a, add);
		}
		
		public Color GetColor()
		{
			return this.gameObject.GetColor();
		}
		
		public float GetColorAlpha()
		{
			return this.gameObject.GetColorAlpha();
		}
    }
}
