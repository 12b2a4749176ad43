/*
 * Extension methods that read and move a GameObject by its renderer bounds, read and write its
 * sprite or UI colour and alpha, start fades through BaseTransition2D, and get or set its
 * transform values. Every bounds setter measures the gap between the wanted centre or edge and the
 * current one, then shifts the world position by that gap, so the object moves whole and keeps its
 * size. Colour calls prefer a SpriteRenderer over a Graphic, and alpha calls prefer a CanvasGroup
 * over both. The private Add helper gives every transform setter its add option, and the 3D colour
 * and edge names forward to the 2D ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// GameObject helpers for size, edges, colour, transitions and transform values.
    /// Sizes, centres and edges come from the renderer bounds; positions are world space,
    /// rotations Euler degrees and scales local. With add true a value is added to the current one.
    /// </summary>
    public static class BaseGameObjectExtensions
    {
        /// <summary>
        /// Seconds a TransitionIn or TransitionOut takes.
        /// </summary>
        private const float transitionTime = 0.25f;

        /// <summary>
        /// The renderer bounds, or an empty box at the position when there is no renderer.
        /// </summary>
        private static Bounds GetBounds(GameObject go)
        {
            // GetComponent looks only at this object, so renderers on children never widen the
            // box.
            Renderer r = go.GetComponent<Renderer>();
            // With no renderer, every centre and edge getter returns the transform position and
            // the size is zero, so the setters line up the pivot itself.
            return r != null ? r.bounds : new Bounds(go.transform.position, Vector3.zero);
        }

        /// <summary>
        /// Moves the object by the given offset.
        /// </summary>
        private static void Move(GameObject go, float x, float y, float z)
        {
            // Shifting keeps the pivot's offset from the bounds. For example, with the pivot at x
            // 0 and the bounds centre at x 0.5, SetCenter2DX(3) moves by 2.5, leaving the pivot at
            // 2.5.
            go.transform.position += new Vector3(x, y, z);
        }

        /// <summary>
        /// With add false the current value is ignored. For example, current 2 and value 3 gives 3,
        /// or 5 when add is true.
        /// </summary>
        private static float Add(float current, float value, bool add)
        {
            return add ? current + value : value;
        }

        //2D size and edges--------------------------------------------
        public static Vector2 GetSize2D(this GameObject go)
        {
            // The Vector3 size narrows to a Vector2, dropping the z depth.
            return GetBounds(go).size;
        }

        public static Vector2 GetCenter2D(this GameObject go)
        {
            // The z of the centre is dropped by the same narrowing.
            return GetBounds(go).center;
        }

        public static float GetCenter2DX(this GameObject go)
        {
            return GetBounds(go).center.x;
        }

        public static float GetCenter2DY(this GameObject go)
        {
            return GetBounds(go).center.y;
        }

        public static float GetLeft2D(this GameObject go)
        {
            return GetBounds(go).min.x;
        }

        public static float GetRight2D(this GameObject go)
        {
            return GetBounds(go).max.x;
        }

        public static float GetBottom2D(this GameObject go)
        {
            return GetBounds(go).min.y;
        }

        public static float GetTop2D(this GameObject go)
        {
            return GetBounds(go).max.y;
        }

        public static void SetCenter2D(this GameObject go, Vector2 center)
        {
            go.SetCenter2D(center.x, center.y);
        }

        public static void SetCenter2D(this GameObject go, float x, float y)
        {
            // The bounds are read once, so both offsets come from the same centre. The object's z
            // is left as it is.
            Vector3 c = GetBounds(go).center;
            Move(go, x - c.x, y - c.y, 0);
        }

        public static void SetCenter2DX(this GameObject go, float x)
        {
            // The bounds are re-read on each call, so after a rotation or scale change the new
            // extent is used.
            Move(go, x - GetBounds(go).center.x, 0, 0);
        }

        public static void SetCenter2DY(this GameObject go, float y)
        {
            Move(go, 0, y - GetBounds(go).center.y, 0);
        }

        public static void SetLeft2D(this GameObject go, float left)
        {
            // For example, if the left edge is at x 1 and left is 4, the object moves 3 to the
            // right.
            Move(go, left - GetBounds(go).min.x, 0, 0);
        }

        public static void SetRight2D(this GameObject go, float right)
        {
            // This aligns the right edge, max.x. With a width of 2, SetRight2D(5) puts the left
            // edge at 3.
            Move(go, right - GetBounds(go).max.x, 0, 0);
        }

        public static void SetBottom2D(this GameObject go, float bottom)
        {
            Move(go, 0, bottom - GetBounds(go).min.y, 0);
        }

        public static void SetTop2D(this GameObject go, float top)
        {
            // Top is max.y. A bounds-less object aligns its pivot here, as it does for every edge.
            Move(go, 0, top - GetBounds(go).max.y, 0);
        }

        //3D size and edges (front is the near side, lower z)----------
        public static Vector3 GetSize(this GameObject go)
        {
            // Unlike GetSize2D, this keeps the z depth of the bounds.
            return GetBounds(go).size;
        }

        public static Vector3 GetCenter(this GameObject go)
        {
            return GetBounds(go).center;
        }

        public static float GetCenterX(this GameObject go)
        {
            return GetBounds(go).center.x;
        }

        public static float GetCenterY(this GameObject go)
        {
            return GetBounds(go).center.y;
        }

        public static float GetCenterZ(this GameObject go)
        {
            return GetBounds(go).center.z;
        }

        public static float GetLeft(this GameObject go)
        {
            return GetBounds(go).min.x;
        }

        public static float GetRight(this GameObject go)
        {
            return GetBounds(go).max.x;
        }

        public static float GetBottom(this GameObject go)
        {
            return GetBounds(go).min.y;
        }

        public static float GetTop(this GameObject go)
        {
            return GetBounds(go).max.y;
        }

        public static float GetFront(this GameObject go)
        {
            return GetBounds(go).min.z;
        }

        public static float GetBack(this GameObject go)
        {
            return GetBounds(go).max.z;
        }

        public static void SetCenter(this GameObject go, Vector3 center)
        {
            // All three axes move in one shift, so the centre's z is set as well, unlike
            // SetCenter2D.
            go.transform.position += center - GetBounds(go).center;
        }

        public static void SetCenter(this GameObject go, float x, float y, float z)
        {
            go.SetCenter(new Vector3(x, y, z));
        }

        public static void SetCenterX(this GameObject go, float x)
        {
            // Each single-axis setter moves only that axis, so the other two centre values are
            // kept.
            Move(go, x - GetBounds(go).center.x, 0, 0);
        }

        public static void SetCenterY(this GameObject go, float y)
        {
            Move(go, 0, y - GetBounds(go).center.y, 0);
        }

        public static void SetCenterZ(this GameObject go, float z)
        {
            Move(go, 0, 0, z - GetBounds(go).center.z);
        }

        public static void SetLeft(this GameObject go, float left)
        {
            // The x and y edges are the same bounds values in 2D and 3D, so these four setters
            // forward to the 2D ones.
            go.SetLeft2D(left);
        }

        public static void SetRight(this GameObject go, float right)
        {
            go.SetRight2D(right);
        }

        public static void SetBottom(this GameObject go, float bottom)
        {
            go.SetBottom2D(bottom);
        }

        public static void SetTop(this GameObject go, float top)
        {
            go.SetTop2D(top);
        }

        public static void SetFront(this GameObject go, float front)
        {
            // Front is min.z. For example, if the front is at z 2 and front is 0, the object moves
            // 2 towards lower z.
            Move(go, 0, 0, front - GetBounds(go).min.z);
        }

        public static void SetBack(this GameObject go, float back)
        {
            // Back is max.z, so after this call the front sits one depth earlier.
            Move(go, 0, 0, back - GetBounds(go).max.z);
        }

        //Colour--------------------------------------------
        /// <summary>
        /// The colour of the SpriteRenderer or UI Graphic (Text, Image) on the object; white when
        /// it has neither.
        /// </summary>
        public static Color GetColor2D(this GameObject go)
        {
            // When an object has both components, the SpriteRenderer's colour is the one returned.
            SpriteRenderer s = go.GetComponent<SpriteRenderer>();
            if (s != null)
            {
                return s.color;
            }
            Graphic g = go.GetComponent<Graphic>();
            return g != null ? g.color : Color.white;
        }

        public static void SetColor2D(this GameObject go, Color color)
        {
            SpriteRenderer s = go.GetComponent<SpriteRenderer>();
            // Both are looked up, but the sprite still wins. With neither component, the colour is
            // dropped without an error.
            Graphic g = go.GetComponent<Graphic>();
            if (s != null)
            {
                s.color = color;
            }
            else if (g != null)
            {
                g.color = color;
            }
        }

        /// <summary>
        /// Keeps the alpha.
        /// </summary>
        public static void SetColor2DRGB(this GameObject go, float r, float g, float b)
        {
            // The alpha is read through GetColor2D, so a CanvasGroup's alpha is not kept here,
            // only the component colour's alpha.
            go.SetColor2D(new Color(r, g, b, go.GetColor2D().a));
        }

        /// <summary>
        /// A CanvasGroup on the object takes the alpha for everything under it; otherwise the
        /// sprite or UI colour does.
        /// </summary>
        public static void SetColor2DAlpha(this GameObject go, float a, bool add = false)
        {
            // With a CanvasGroup present, the sprite or Graphic colour is left untouched, and its
            // own alpha still multiplies with the group's.
            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            if (cg != null)
            {
                // The result is clamped to 0..1. For example, alpha 0.8 with add and a of 0.5
                // gives 1.3, which is stored as 1.
                cg.alpha = Mathf.Clamp01(Add(cg.alpha, a, add));
            }
            else
            {
                // The colour is read, changed and written back, so only the alpha changes and the
                // RGB is kept.
                Color c = go.GetColor2D();
                c.a = Mathf.Clamp01(Add(c.a, a, add));
                go.SetColor2D(c);
            }
        }

        /// <summary>
        /// Spelled as BaseMonoBehaviour calls it.
        /// </summary>
        public static float GetColor2DAlha(this GameObject go)
        {
            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            // This reads from the same place that SetColor2DAlpha writes, so reading back after a
            // set gives the stored value.
            return cg != null ? cg.alpha : go.GetColor2D().a;
        }

        public static void SetColor(this GameObject go, Color color)
        {
            // The 3D colour names use the same sprite or Graphic components as the 2D ones.
            go.SetColor2D(color);
        }

        public static void SetColorRGB(this GameObject go, float r, float g, float b)
        {
            go.SetColor2DRGB(r, g, b);
        }

        public static void SetColorAlpha(this GameObject go, float a, bool add = false)
        {
            go.SetColor2DAlpha(a, add);
        }

        public static Color GetColor(this GameObject go)
        {
            // This returns the component colour, so its alpha can differ from GetColorAlpha when a
            // CanvasGroup is present.
            return go.GetColor2D();
        }

        public static float GetColorAlpha(this GameObject go)
        {
            // This goes through GetColor2DAlha, so a CanvasGroup's alpha wins here, unlike the
            // alpha inside GetColor.
            return go.GetColor2DAlha();
        }

        //Transitions--------------------------------------------
        /// <summary>
        /// Activates the object and fades it in.
        /// </summary>
        public static void TransitionIn(this GameObject go)
        {
            // There is no wait, and the fade runs over transitionTime. An object that is already
            // active fades from its current alpha.
            BaseTransition2D.StartTransitionIn(go, BaseTransition2D.Transition2DInType.fade, 0f, transitionTime);
        }

        public static bool IsOnTransitionIn(this GameObject go)
        {
            BaseTransition2D t = go.GetComponent<BaseTransition2D>();
            // This is false when the object has no BaseTransition2D yet; that component is added
            // only on the first transition.
            return t != null && t.onTransitionIn;
        }

        /// <summary>
        /// Fades the object out, then deactivates it; nothing on an object already inactive.
        /// </summary>
        public static void TransitionOut(this GameObject go)
        {
            // activeSelf ignores the parents. An object that is active but under an inactive
            // parent still goes into StartTransitionOut, which ends it at once.
            if (go.activeSelf)
            {
                // destroyOnEnd is false, so the object is only deactivated and can be shown again
                // with TransitionIn.
                BaseTransition2D.StartTransitionOut(go, BaseTransition2D.Transition2DOutType.fade, 0f, transitionTime, false);
            }
        }

        public static bool IsOnTransitionOut(this GameObject go)
        {
            BaseTransition2D t = go.GetComponent<BaseTransition2D>();
            return t != null && t.onTransitionOut;
        }

        /// <summary>
        /// Fades an active object out, destroying it at the end if destroyOnEnd; an inactive one
        /// has no transition and is destroyed at once if destroyIfNoTransition.
        /// </summary>
        public static void RemoveWithTransition(this GameObject go, bool destroyOnEnd, bool destroyIfNoTransition)
        {
            if (go.activeSelf)
            {
                // The fade runs in unscaled time, so the removal still finishes while the game is
                // paused.
                BaseTransition2D.StartTransitionOut(go, BaseTransition2D.Transition2DOutType.fade, 0f, transitionTime, destroyOnEnd);
            }
            else if (destroyIfNoTransition)
            {
                // When the object is inactive and destroyIfNoTransition is false, the call does
                // nothing.
                Object.Destroy(go);
            }
        }

        //Transform getters--------------------------------------------
        public static Vector3 GetPos(this GameObject go)
        {
            return go.transform.position;
        }

        public static float GetPosX(this GameObject go)
        {
            return go.transform.position.x;
        }

        public static float GetPosY(this GameObject go)
        {
            return go.transform.position.y;
        }

        public static Vector2 GetPosXY(this GameObject go)
        {
            // The world position narrows to a Vector2, dropping z.
            return go.transform.position;
        }

        public static float GetPosZ(this GameObject go)
        {
            return go.transform.position.z;
        }

        public static Vector3 GetScale(this GameObject go)
        {
            return go.transform.localScale;
        }

        public static float GetScaleX(this GameObject go)
        {
            return go.transform.localScale.x;
        }

        public static float GetScaleY(this GameObject go)
        {
            return go.transform.localScale.y;
        }

        public static Vector2 GetScaleXY(this GameObject go)
        {
            // The local scale narrows, dropping z.
            return go.transform.localScale;
        }

        public static float GetScaleZ(this GameObject go)
        {
            return go.transform.localScale.z;
        }

        public static Vector3 GetRot(this GameObject go)
        {
            // Unity returns Euler angles re-expressed, in 0..360. For example, after setting z to
            // -30, GetRotZ reads 330.
            return go.transform.eulerAngles;
        }

        public static float GetRotX(this GameObject go)
        {
            return go.transform.eulerAngles.x;
        }

        public static float GetRotY(this GameObject go)
        {
            return go.transform.eulerAngles.y;
        }

        public static float GetRotZ(this GameObject go)
        {
            // This reads world rotation, not rotation relative to the parent.
            return go.transform.eulerAngles.z;
        }

        //Transform setters--------------------------------------------
        public static void SetPos(this GameObject go, float x, float y, float z, bool add = false)
        {
            Vector3 p = go.transform.position;
            // Each axis goes through Add on its own, so one call either sets or offsets all three.
            go.transform.position = new Vector3(Add(p.x, x, add), Add(p.y, y, add), Add(p.z, z, add));
        }

        public static void SetPos(this GameObject go, Vector3 pos, bool add = false)
        {
            go.SetPos(pos.x, pos.y, pos.z, add);
        }

        public static void SetPosX(this GameObject go, float x, bool add = false)
        {
            // Vector3 is a struct, so the copy is changed and assigned back. Writing
            // transform.position.x directly does not compile.
            Vector3 p = go.transform.position;
            p.x = Add(p.x, x, add);
            go.transform.position = p;
        }

        public static void SetPosY(this GameObject go, float y, bool add = false)
        {
            Vector3 p = go.transform.position;
            p.y = Add(p.y, y, add);
            go.transform.position = p;
        }

        public static void SetPosZ(this GameObject go, float z, bool add = false)
        {
            Vector3 p = go.transform.position;
            p.z = Add(p.z, z, add);
            go.transform.position = p;
        }

        public static void SetPosXY(this GameObject go, float x, float y, bool add = false)
        {
            // These are two separate position writes; the second reads the position the first
            // left, and z is untouched.
            go.SetPosX(x, add);
            go.SetPosY(y, add);
        }

        public static void SetPosXY(this GameObject go, Vector2 pos, bool add = false)
        {
            go.SetPosXY(pos.x, pos.y, add);
        }

        public static void SetRot(this GameObject go, float x, float y, float z, bool add = false)
        {
            Vector3 r = go.transform.eulerAngles;
            // With add, each angle is added to the re-expressed Euler value. For example, a z of
            // 330 plus 40 gives 370, which Unity stores as 10.
            go.transform.eulerAngles = new Vector3(Add(r.x, x, add), Add(r.y, y, add), Add(r.z, z, add));
        }

        public static void SetRot(this GameObject go, Vector3 rot, bool add = false)
        {
            go.SetRot(rot.x, rot.y, rot.z, add);
        }

        public static void SetRotX(this GameObject go, float x, bool add = false)
        {
            Vector3 r = go.transform.eulerAngles;
            r.x = Add(r.x, x, add);
            // Assigning the whole Vector3 back rebuilds the rotation from all three angles, even
            // when only x changed.
            go.transform.eulerAngles = r;
        }

        public static void SetRotY(this GameObject go, float y, bool add = false)
        {
            Vector3 r = go.transform.eulerAngles;
            r.y = Add(r.y, y, add);
            go.transform.eulerAngles = r;
        }

        public static void SetRotZ(this GameObject go, float z, bool add = false)
        {
            Vector3 r = go.transform.eulerAngles;
            r.z = Add(r.z, z, add);
            go.transform.eulerAngles = r;
        }

        public static void SetScale(this GameObject go, float x, float y, float z, bool add = false)
        {
            Vector3 s = go.transform.localScale;
            // Scale is local, relative to the parent, while positions here are world space.
            go.transform.localScale = new Vector3(Add(s.x, x, add), Add(s.y, y, add), Add(s.z, z, add));
        }

        public static void SetScale(this GameObject go, Vector3 scale, bool add = false)
        {
            go.SetScale(scale.x, scale.y, scale.z, add);
        }

        public static void SetScaleX(this GameObject go, float x, bool add = false)
        {
            Vector3 s = go.transform.localScale;
            s.x = Add(s.x, x, add);
            // Only x changes. A negative value mirrors the object, since scale is not clamped.
            go.transform.localScale = s;
        }

        public static void SetScaleY(this GameObject go, float y, bool add = false)
        {
            Vector3 s = go.transform.localScale;
            s.y = Add(s.y, y, add);
            go.transform.localScale = s;
        }

        public static void SetScaleZ(this GameObject go, float z, bool add = false)
        {
            Vector3 s = go.transform.localScale;
            s.z = Add(s.z, z, add);
            go.transform.localScale = s;
        }

        public static void SetScaleXY(this GameObject go, float x, float y, bool add = false)
        {
            // Both calls use the same add flag, and z keeps its current value.
            go.SetScaleX(x, add);
            go.SetScaleY(y, add);
        }

        public static void SetScaleXY(this GameObject go, Vector2 scale, bool add = false)
        {
            // The Vector2 overload forwards its x and y to the two-float version.
            go.SetScaleXY(scale.x, scale.y, add);
        }
    }
}
