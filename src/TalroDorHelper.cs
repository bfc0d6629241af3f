/*
 * Gives lazy, cached access to the scene's ViewManager, MainView, SoundManager and
 * GuideController. Each getter searches the scene with FindObjectOfType on first use, or again
 * whenever the cached reference compares null, as after a destroyed object; otherwise it returns
 * the stored one.
 */
using UnityEngine;

public class TalroDorHelper : MonoBehaviour {
    ViewManager _viewManager;
    public ViewManager viewManager
    {
        get {
            // FindObjectOfType yields null when no active object of the type exists, so the search
            // repeats on each access until one appears.
            if (_viewManager == null)
            {
                _viewManager = FindObjectOfType<ViewManager>();
            }
            return _viewManager;
        }
    }
    MainView _mainView;
    public MainView mainView
    {
        get
        {
            if (_mainView == null)
            {
                _mainView = FindObjectOfType<MainView>();
            }
            return _mainView;
        }
    }
    SoundManager _soundManager;
    public SoundManager soundManager
    {
        get
        {
            if (_soundManager == null)
            {
                _soundManager = FindObjectOfType<SoundManager>();
            }
            return _soundManager;
        }
    }
    GuideController _guideController;
    public GuideController guideController
    {
        get {
            if (_guideController == null)
            {
                _guideController = FindObjectOfType<GuideController>();
            }
            return _guideController; 
        }
    }
}
