/*
 * Declares a ContentControl whose look is steered by dependency properties: Type, an IndicatorType
 * defaulting to Information, and four flags, with Shadow and Invert off and WhiteCircle and
 * CircleBackground on by default. None of them has a change callback, so the control holds state
 * but adds no logic; styles and triggers read the values. IndicatorAnimationHelper adds an
 * attached, nullable IndicatorType that can be set on any DependencyObject.
 */
using System;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Norlebex.Core;
using Norlebex.Core.Presentation;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class Indicator : ContentControl
    {
        public IndicatorType Type
        {
            get { return (IndicatorType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }
        /// <summary>
        /// FrameworkPropertyMetadata without options, so a change does not by itself trigger
        /// measure, arrange or render.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(IndicatorType), typeof(Indicator), new FrameworkPropertyMetadata(IndicatorType.Information));

        public bool Shadow
        {
            get { return (bool)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }
        public static readonly DependencyProperty ShadowProperty =
            DependencyProperty.Register("Shadow", typeof(bool), typeof(Indicator), new FrameworkPropertyMetadata(false));

        public bool WhiteCircle
        {
            get { return (bool)GetValue(WhiteCircleProperty); }
            set { SetValue(WhiteCircleProperty, value); }
        }
        public static readonly DependencyProperty WhiteCircleProperty =
            DependencyProperty.Register("WhiteCircle", typeof(bool), typeof(Indicator), new FrameworkPropertyMetadata(true));

        public bool Invert
        {
            get { return (bool)GetValue(InvertProperty); }
            set { SetValue(InvertProperty, value); }
        }
        public static readonly DependencyProperty InvertProperty =
            DependencyProperty.Register("Invert", typeof(bool), typeof(Indicator), new FrameworkPropertyMetadata(false));

        public bool CircleBackground
        {
            get { return (bool)GetValue(CircleBackgroundProperty); }
            set { SetValue(CircleBackgroundProperty, value); }
        }
        public static readonly DependencyProperty CircleBackgroundProperty =
            DependencyProperty.Register("CircleBackground", typeof(bool), typeof(Indicator), new FrameworkPropertyMetadata(true));
    }

    /// <summary>
    /// The static Get and Set accessors follow the attached-property pattern, so XAML can set
    /// IndicatorAnimationHelper.AnimationIndicatorType on any element.
    /// </summary>
    public static class IndicatorAnimationHelper
    {
        public static IndicatorType? GetAnimationIndicatorType(DependencyObject dp)
        {
            return (IndicatorType?)dp.GetValue(AnimationIndicatorTypeProperty);
        }

        public static void SetAnimationIndicatorType(DependencyObject dp, IndicatorType? value)
        {
            dp.SetValue(AnimationIndicatorTypeProperty, value);
        }

        /// <summary>
        /// Nullable with a null default, so an unset value is told apart from every IndicatorType;
        /// the cast to PropertyChangedCallback only selects the constructor overload and registers
        /// no callback.
        /// </summary>
        public static readonly DependencyProperty AnimationIndicatorTypeProperty =
            DependencyProperty.RegisterAttached(
                    "AnimationIndicatorType",
                    typeof(IndicatorType?),
                    typeof(IndicatorAnimationHelper),
                    new FrameworkPropertyMetadata((PropertyChangedCallback)null));
    }

}
