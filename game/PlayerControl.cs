/*
 * Sets up the player model for left- or right-handed play and drives its Animation component for
 * idle, celebration, shooting and stick-handling. Start caches that component, so the other
 * methods depend on it having run.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerControl : MonoBehaviour
{
    public Texture2D leftyTexture;

    public Texture2D rightyTexture;

    public Material playerMat;

    private Animation modelAnimation;

    public virtual void Start()
    {
        // Either preference being nonzero chooses the left-handed setup, which swaps the texture
        // and moves the model to a fixed spot. It then mirrors the model by negating its z scale
        // and turns it 90 degrees about up.
        if (PlayerPrefs.GetInt("Lefthanded") != 0 || PlayerPrefs.GetInt("LeftModel") != 0)
        {
            playerMat.mainTexture = leftyTexture;
            transform.position = new Vector3(-97.36481f, 0.240433f, -70.80307f);
            Vector3 scale = transform.localScale;
            scale.z = -transform.localScale.z;
            transform.localScale = scale;
            transform.Rotate(Vector3.up, 90);
        }
        else
        {
            playerMat.mainTexture = rightyTexture;
        }
        modelAnimation =
            (Animation) GetComponentInChildren(typeof(Animation));
        modelAnimation.Play("idle");
        modelAnimation["handle_forward"].speed = 2;
        modelAnimation["handle_backward"].speed = 2;
    }

    public virtual void SetWindy()
    {
    }

    public virtual IEnumerator Celly()
    {
        modelAnimation.Play("win");
        yield return new WaitForSeconds(3);
        modelAnimation.CrossFade("idle");
    }

    public virtual IEnumerator Shoot()
    {
        // Plays forward from 0.33 seconds for one second. It then jumps to the clip's end with
        // speed -1, so the shot runs backward while fading into idle.
        modelAnimation["shoot"].time = 0.33f;
        modelAnimation["shoot"].speed = 1;
        modelAnimation.Play("shoot");
        yield return new WaitForSeconds(1);
        modelAnimation["shoot"].time = modelAnimation["shoot"].length;
        modelAnimation["shoot"].speed = -1;
        modelAnimation.Play("shoot");
        modelAnimation.CrossFade("idle");
    }

    public virtual void DangleRight()
    {
        modelAnimation.Stop();
        // On PlayerWinter the two handle clips are swapped, so the same call plays the opposite
        // clip.
        if (gameObject.name == "PlayerWinter")
        {
            modelAnimation.Play("handle_backward");
        }
        else
        {
            modelAnimation.Play("handle_forward");
        }
    }

    public virtual void DangleLeft()
    {
        modelAnimation.Stop();
        if (gameObject.name == "PlayerWinter")
        {
            modelAnimation.Play("handle_forward");
        }
        else
        {
            modelAnimation.Play("handle_backward");
        }
    }
}
