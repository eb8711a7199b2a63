/*
 * Base for stage controllers, with empty open and close hooks for subclasses to override.
 */
using UnityEngine;

public class StageController : BaseController
{
	public virtual void OnStageOpen()
	{
	}

	public virtual void OnStageClose()
	{
	}
}
