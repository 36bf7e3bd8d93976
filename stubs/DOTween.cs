// DG.Tweening: a small working replacement of the DOTween tween library, for running the game's scripts
// without Unity. Written from the callers: only what the scripts use. Tweens run over scaled game time
// (the engine stand-in calls DOTween.Step once a frame), set their value along the way, end exactly on
// the end value and then call onComplete. Tweens of a destroyed target stop without onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBack, InOutBack }

    // Incremental is kept for the type only: it plays as Restart
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// Only Step exists in this stub; DOTween's static members such as Init, KillAll and the global
    /// settings are absent.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tweener> Running = new List<Tweener>();

        // 引擎每帧调用一次, dt 为缩放后的游戏时间. 遍历快照: 回调里新建的补间下一帧才开始
        internal static void Step(float dt)
        {
            foreach (Tweener t in Running.ToArray())
            {
                if (!t.IsActive) continue;
                if (t.target == null) { t.Kill(); continue; }
                if (!t.IsPaused) t.Advance(dt);
            }
        }
    }

    /// <summary>
    /// Here Tweener has no OnComplete, SetDelay, SetId or SetUpdate methods and there are no
    /// Sequences; callers assign onComplete directly, which the DOTween field also allows.
    /// </summary>
    public class Tweener
    {
        public TweenCallback onComplete;
        internal readonly UnityEngine.Object target;
        private readonly float _duration;
        private readonly Action<float> _set; // 按进度 (0 起点, 1 终点, 缓动之后) 写入值
        private Ease _ease;
        private int _loops = 1;
        private LoopType _loopType;
        private int _loop;
        private float _elapsed;
        private bool _paused;
        private bool _active = true;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> set, Ease ease = Ease.OutQuad)
        {
            this.target = target;
            _duration = duration;
            _set = set;
            _ease = ease;
            DOTween.Running.Add(this);
        }

        internal bool IsActive => _active;
        internal bool IsPaused => _paused;

        public Tweener SetEase(Ease ease) { _ease = ease; return this; }

        public Tweener SetLoops(int loops) => SetLoops(loops, _loopType);

        // -1: 无限循环, 永不完成; n > 0: 播放 n 次
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            _loops = loops < 0 ? -1 : Math.Max(loops, 1);
            _loopType = loopType;
            return this;
        }

        public Tweener TogglePause() { _paused = !_paused; return this; }

        /// <summary>
        /// Kill here takes no complete argument and returns the tween, whereas DOTween's Kill(true)
        /// jumps to the end value and calls onComplete.
        /// </summary>
        public Tweener Kill()
        {
            _active = false;
            DOTween.Running.Remove(this);
            return this;
        }

        internal void Advance(float dt)
        {
            _elapsed += dt;
            if (_duration <= 0f && _loops < 0) { Apply(1f); return; }
            while (_elapsed >= _duration)
            {
                if (_loops > 0 && _loop + 1 >= _loops)
                {
                    // 结束: 先移出运行列表, 再落到终点并回调 (回调可以对同一目标开始新补间)
                    Kill();
                    Apply(_loopType == LoopType.Yoyo && _loops % 2 == 0 ? 0f : 1f);
                    if (onComplete != null) EngineHost.Guard(() => onComplete());
                    return;
                }
                _elapsed -= _duration;
                _loop++;
            }
            float p = _elapsed / _duration;
            Apply(_loopType == LoopType.Yoyo && _loop % 2 == 1 ? 1f - p : p);
        }

        private void Apply(float p) => _set(p <= 0f ? 0f : p >= 1f ? 1f : Evaluate(_ease, p));

        private static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutBack:
                    float u = t - 1f;
                    return 1f + (c1 + 1f) * u * u * u + c1 * u * u;
                case Ease.InOutBack:
                    float v = 2f * t;
                    if (v < 1f) return v * v * ((c2 + 1f) * v - c2) / 2f;
                    v -= 2f;
                    return (v * v * ((c2 + 1f) * v + c2) + 2f) / 2f;
                default: return 1f - (1f - t) * (1f - t); // Unset, OutQuad
            }
        }
    }

    public static class ShortcutExtensions
    {
        // 进度为 1 时恰好取终点
        private static float L(float a, float b, float e) => e == 1f ? b : a + (b - a) * e;
        private static Vector3 L(Vector3 a, Vector3 b, float e) => new Vector3(L(a.x, b.x, e), L(a.y, b.y, e), L(a.z, b.z, e));

        // 振荡量: 从 0 起, 逐渐衰减, 结束时为 0 (punch 向回弹时按 elasticity 缩小)
        private static float Wave(float t, int vibrato, float back, bool fade)
        {
            if (t >= 1f) return 0f;
            float s = Mathf.Sin(t * Math.Max(vibrato, 1) * Mathf.PI);
            if (s < 0f) s *= back;
            return fade ? s * (1f - t) : s;
        }

        /// <summary>
        /// Every shortcut in this stub reads its start value when the tween is created, while
        /// DOTween reads it when the tween starts on its first update, so anything that changes the
        /// value in between gives a different start.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 a = t.position;
            return new Tweener(t, duration, e => t.position = L(a, end, e));
        }

        public static Tweener DOMoveX(this Transform t, float end, float duration)
        {
            float a = t.position.x;
            return new Tweener(t, duration, e => { Vector3 p = t.position; p.x = L(a, end, e); t.position = p; });
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration)
        {
            float a = t.position.y;
            return new Tweener(t, duration, e => { Vector3 p = t.position; p.y = L(a, end, e); t.position = p; });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 a = t.localPosition;
            return new Tweener(t, duration, e => t.localPosition = L(a, end, e));
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            float a = t.localPosition.x;
            return new Tweener(t, duration, e => { Vector3 p = t.localPosition; p.x = L(a, end, e); t.localPosition = p; });
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            float a = t.localPosition.y;
            return new Tweener(t, duration, e => { Vector3 p = t.localPosition; p.y = L(a, end, e); t.localPosition = p; });
        }

        public static Tweener DOScale(this Transform t, float end, float duration) =>
            t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            Vector3 a = t.localScale;
            return new Tweener(t, duration, e => t.localScale = L(a, end, e));
        }

        // 朝目标角度走最短的方向
        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            Vector3 a = t.eulerAngles;
            Vector3 d = new Vector3(Delta(a.x, end.x), Delta(a.y, end.y), Delta(a.z, end.z));
            return new Tweener(t, duration, e => t.rotation = Quaternion.Euler(e == 1f ? end : a + d * e));
        }

        private static float Delta(float a, float b) => ((b - a) % 360f + 540f) % 360f - 180f;

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 a = t.localScale;
            return new Tweener(t, duration, e => t.localScale = e == 1f ? a : a + punch * Wave(e, vibrato, elasticity, true), Ease.Linear);
        }

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Quaternion q = t.localRotation;
            Vector3 a = t.localEulerAngles;
            return new Tweener(t, duration, e => t.localRotation = e == 1f ? q : Quaternion.Euler(a + punch * Wave(e, vibrato, elasticity, true)), Ease.Linear);
        }

        // 不取随机数 (不打乱游戏的 Random 序列), 各轴一起振荡; randomness 不用
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 a = t.localScale;
            return new Tweener(t, duration, e =>
            {
                float k = strength * Wave(e, vibrato, 1f, fadeOut);
                t.localScale = e == 1f ? a : a + new Vector3(k, k, k);
            }, Ease.Linear);
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration)
        {
            float a = t.anchoredPosition.x;
            return new Tweener(t, duration, e => { Vector2 p = t.anchoredPosition; p.x = L(a, end, e); t.anchoredPosition = p; });
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            float a = t.anchoredPosition.y;
            return new Tweener(t, duration, e => { Vector2 p = t.anchoredPosition; p.y = L(a, end, e); t.anchoredPosition = p; });
        }

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration)
        {
            float a = r.color.a;
            return new Tweener(r, duration, e => { Color c = r.color; c.a = L(a, end, e); r.color = c; });
        }

        public static Tweener DOFillAmount(this Image img, float end, float duration)
        {
            float a = img.fillAmount;
            return new Tweener(img, duration, e => img.fillAmount = L(a, end, e));
        }

        // 新文字从左往右逐字替换旧文字, 结束时为完整的新文字
        public static Tweener DOText(this Text txt, string end, float duration)
        {
            string a = txt.text ?? "";
            end = end ?? "";
            return new Tweener(txt, duration, e =>
            {
                int n = Math.Clamp((int)(end.Length * e), 0, end.Length);
                txt.text = e == 1f ? end : end.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
        }
    }
}
