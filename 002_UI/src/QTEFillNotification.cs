/*
 * Shows a fill bar for a fill QTE: each Tap adds fillRate, the bar drains at dropRate per second,
 * stays within 0..1, and shows the pass colour only while at or above passThreshold.
 */
using UnityEngine;
using QTE = Skills.QTE;

public class QTEFillNotification : QTENotification {

	public UISprite FillSprite; 

	public Color32 PassColor;

	public Color32 FailColor;

	public float Fill { get; private set; }

	private float fillRate;
	private float dropRate;
	private float passThreshold;

	protected override void Update() {
		base.Update();
		float drop = Time.deltaTime * dropRate;
		Fill -= drop;
		Fill = Mathf.Clamp01(Fill);
		FillSprite.fillAmount = Fill;
		if (Fill < passThreshold) {
			FillSprite.color = FailColor;
		} else {
			FillSprite.color = PassColor;
		}
	}

	public override void Initialize(QTE qte) {
		base.Initialize(qte);
		// The cast throws if the QTE is not a QTEFill.
		var _qte = (QTEFill)qte;
		fillRate = _qte.FillRate;
		dropRate = _qte.DropRate;
		passThreshold = _qte.PassThreshold;
		Fill = 0;
	}

	public void Tap() {
		Fill += fillRate;
		Fill = Mathf.Clamp01(Fill);
	}
}
