// The start: the ScenePlay scene and the prefabs that its objects hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ScenePlay
{
	// ===== Layout: the play area is 800 x 1200 units at z = 0, x from -400 to 400, y from -200 to 1000.
	// The camera looks along +Z; at field of view 60 the play area's height fills the view at 600 / tan(30).
	public static readonly Vector3 CAMERA = new Vector3(0f, 400f, -1039.23f);
	// The Earth is a dome at the bottom: its top is HomeBase, where the aliens aim.
	public static readonly Vector3 EARTH = new Vector3(0f, -250f, 0f);
	public static readonly Vector3 HOMEBASE = Vector3.zero;
	public const float EARTH_RADIUS = 250f;
	// The bat turns about the Earth's centre; its collider lies along its local Z from 290 to 410, 70 thick,
	// so a swing sweeps 220 to 480 from the centre: the last 230 units of a torpedo's way to HomeBase.
	public const float BAT_FROM = 290f;
	public const float BAT_TO = 410f;
	public const float BAT_RADIUS = 70f;

	public const float ENEMY_RADIUS = 40f;
	public const float TORPEDO_RADIUS = 20f;
	public const float TORPEDO_LENGTH = 80f;
	// Torpedoes slow down in flight, as CS_Torpedo expects (it erases those below 100 and lifts slow
	// returns to 500): one fired at 800 has 200 left after crossing the 1200 units of the play area.
	public const float TORPEDO_DRAG = 0.5f;
	public const float ANIMAL_RADIUS = 70f;
	public const float ROCK_RADIUS = 30f;
	public const float MOON_RADIUS = 80f;
	public const float ITEM_RADIUS = 50f;
	public const float SHARD_RADIUS = 20f;

	// The previous build's templates: nothing in the scene holds them once it is unloaded.
	static readonly List<GameObject> made = new List<GameObject>();

	// Builds the scene's root objects (the builder registered for "ScenePlay").
	public static void Build()
	{
		foreach (GameObject old in made) {
			UnityEngine.Object.Destroy(old);
		}
		made.Clear();

		GameObject camera = Scenes.MainCamera();
		camera.transform.position = CAMERA;
		camera.GetComponent<Camera>().fieldOfView = 60f;

		GameObject gameManager = Scene("GameManager", Vector3.zero, typeof(CS_GameManager));
		GameObject enemyManager = Scene("EnemyManager", Vector3.zero, typeof(CS_EnemyManager));
		GameObject torpedoManager = Scene("TorpedoManager", Vector3.zero, typeof(CS_TorpedoManager));
		GameObject explosionManager = Scene("ExplosionManager", Vector3.zero, typeof(CS_ExplosionManager));
		GameObject effectManager = Scene("EffectManager", Vector3.zero, typeof(CS_EffectManager));

		// Earth: the trigger that torpedoes, rocks, aliens, animals, items and the planet touch; the lasers'
		// raycast finds it on layer Player. Its child Earth turns, and surface explosions ride on it.
		GameObject earth = Scene("Earth", EARTH, typeof(Animator), typeof(CS_Earth));
		earth.tag = "Earth";
		earth.layer = LayerMask.NameToLayer("Player");
		Ball(earth, EARTH_RADIUS, true);
		Prefabs.Child(earth, "Earth", typeof(Animator));
		Prefabs.Child(earth, "atmosphere_ugui");

		Scene("HomeBase", HOMEBASE);

		// Bat: a kinematic body turned by MoveRotation; the trigger on its child is what the others touch.
		GameObject bat = Scene("Bat", EARTH, typeof(Rigidbody), typeof(CS_Bat));
		bat.tag = "Bat";
		bat.transform.rotation = Quaternion.Euler(CS_Bat.DEFAULTROTATION, 90f, 0f);
		bat.GetComponent<Rigidbody>().isKinematic = true;
		GameObject batCollider = Prefabs.Child(bat, "batCollider");
		batCollider.tag = "Bat";
		batCollider.layer = LayerMask.NameToLayer("Player");
		Capsule(batCollider, BAT_FROM, BAT_TO, BAT_RADIUS, true);

		var gm = gameManager.GetComponent<CS_GameManager>();
		gm.Pf_Item = Item();
		gm.Pf_EndPeople = EndPeople(camera);

		var em = enemyManager.GetComponent<CS_EnemyManager>();
		em.Obj_gameManager = gameManager;
		em.Obj_torpedoManager = torpedoManager;
		GameObject charge = Keep(Prefabs.Template("Pf_Charge", "Untagged", typeof(ParticleSystem)));
		GameObject chargeCurve = Keep(Prefabs.Template("Pf_Charge_curve", "Untagged", typeof(ParticleSystem)));
		GameObject fire = Keep(Prefabs.Template("Pf_Fire", "Untagged", typeof(ParticleSystem), typeof(CS_Fire)));
		fire.GetComponent<CS_Fire>().lifeTime = 1f;
		Func<string, int, GameObject> enemy = (name, kind) => Enemy(name, kind, charge, chargeCurve, fire);
		em.Pf_Enemy_A0 = enemy("Pf_Enemy_A0", 0);
		em.Pf_Enemy_A1 = enemy("Pf_Enemy_A1", 0);
		em.Pf_Enemy_A2 = enemy("Pf_Enemy_A2", 0);
		em.Pf_Enemy_A3 = enemy("Pf_Enemy_A3", 0);
		em.Pf_Enemy_B0 = enemy("Pf_Enemy_B0", 1);
		em.Pf_Enemy_B1 = enemy("Pf_Enemy_B1", 1);
		em.Pf_Enemy_B2 = enemy("Pf_Enemy_B2", 1);
		em.Pf_Enemy_C0 = enemy("Pf_Enemy_C0", 2);
		em.Pf_Enemy_C1 = enemy("Pf_Enemy_C1", 2);
		em.Pf_Enemy_C2 = enemy("Pf_Enemy_C2", 2);
		GameObject lazer = Lazer();
		em.Pf_Planet = Planet(lazer);
		em.Pf_Animal = Animal();
		em.Pf_Slot = Slot();

		var tm = torpedoManager.GetComponent<CS_TorpedoManager>();
		tm.Obj_gameManager = gameManager;
		tm.Pf_torpedo = Torpedo("Pf_torpedo");
		// The planet's torpedoes are twice as heavy: its push (CS_Planet.TAMASPEED_0, twice a first alien's) sends
		// them at an alien's 800, which a swing can meet.
		tm.Pf_torpedo_planet_0 = Torpedo("Pf_torpedo_planet_0", 2f);
		tm.Pf_torpedo_planet_1 = Torpedo("Pf_torpedo_planet_1", 2f);
		tm.Pf_rock_0 = Rock("Pf_rock_0", ROCK_RADIUS, true);
		tm.Pf_rock_1 = Rock("Pf_rock_1", ROCK_RADIUS, true);
		tm.Pf_rock_2 = Rock("Pf_rock_2", ROCK_RADIUS, true);
		tm.Pf_Smokescreen = Rock("Pf_Smokescreen", ROCK_RADIUS, true);
		Prefabs.Child(tm.Pf_Smokescreen, "Effect").SetActive(false);
		tm.Pf_LazerSphere = Rock("Pf_LazerSphere", ROCK_RADIUS, true);
		tm.Pf_LazerSphere.GetComponent<CS_Rock>().Pf_Lazer = lazer;
		tm.Pf_LazerSphere.GetComponent<CS_Rock>().LazerMuzzle = Prefabs.Child(tm.Pf_LazerSphere, "LazerMuzzle");
		tm.Pf_LazerSphere.GetComponent<CS_Rock>().LazerMuzzle.transform.localPosition = new Vector3(0f, -ROCK_RADIUS, 0f);
		tm.Pf_Moon = Rock("Pf_Moon", MOON_RADIUS, false);
		tm.Pf_rockShard_0 = Shard("Pf_rockShard_0");
		tm.Pf_rockShard_1 = Shard("Pf_rockShard_1");
		tm.Pf_rockShard_2 = Shard("Pf_rockShard_2");

		var xm = explosionManager.GetComponent<CS_ExplosionManager>();
		xm.Obj_gameManager = gameManager;
		xm.Pf_Explosion_enemy_Or = Explosion("Pf_Explosion_enemy_Or");
		xm.Pf_Explosion_enemy_Gr = Explosion("Pf_Explosion_enemy_Gr");
		xm.Pf_Explosion_enemy_Pu = Explosion("Pf_Explosion_enemy_Pu");
		xm.Pf_Explosion_earth = Explosion("Pf_Explosion_earth");
		xm.Pf_Explosion_animal = Explosion("Pf_Explosion_animal");
		xm.Pf_Explosion_planet = Explosion("Pf_Explosion_planet");
		xm.Pf_Explosion_gas = Explosion("Pf_Explosion_gas");
		xm.Pf_Explosion_crystal = Explosion("Pf_Explosion_crystal");
		xm.Pf_Explosion_planet_die = Explosion("Pf_Explosion_planet_die");
		xm.Pf_Explosion_animalDie = Explosion("Pf_Explosion_animalDie");

		var fm = effectManager.GetComponent<CS_EffectManager>();
		fm.Pf_Mes_StageStart = StageStart();
		fm.Pf_Mes_StageClear = Message("Pf_Mes_StageClear", "mes_stage_B", "mes_clear");
		fm.Pf_Mes_GameOver = Message("Pf_Mes_GameOver");
		fm.Pf_FloatingScore = Keep(Prefabs.Template("Pf_FloatingScore", "Untagged", typeof(Animator), typeof(CS_FloatingScore)));
		Prefabs.Child(fm.Pf_FloatingScore, "text", typeof(Text));
		// The popup rises for a second; its end tells the score to go.
		AnimatorState popup = State("FloatingScore_popup", 0, 1f, false, new AnimationEvent(1f, "AnimationEventHandler", 1));
		popup.isDefault = true;
		fm.Pf_FloatingScore.GetComponent<Animator>().AddState(popup);
	}

	// ===== shapes used again and again

	// A scene object with its components, sounds and materials blank and named after their fields.
	static GameObject Scene(string name, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		foreach (Type t in components) {
			Prefabs.Fill(go.AddComponent(t));
		}
		return go;
	}

	static GameObject Keep(GameObject template)
	{
		made.Add(template);
		return template;
	}

	static Rigidbody Body(GameObject go, float mass, float drag, RigidbodyConstraints constraints)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.mass = mass;
		rb.drag = drag;
		rb.constraints = constraints;
		return rb;
	}

	static SphereCollider Ball(GameObject go, float radius, bool trigger)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	// A capsule along the object's local Z from one distance to another.
	static CapsuleCollider Capsule(GameObject go, float from, float to, float radius, bool trigger)
	{
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		c.direction = 2;
		c.center = new Vector3(0f, 0f, (from + to) / 2f);
		c.radius = radius;
		c.height = to - from + 2f * radius;
		c.isTrigger = trigger;
		return c;
	}

	// The child that holds a body's collider, with the tag (and layer) that the others' handlers look up.
	static GameObject Hit(GameObject parent, string tag, string layer, float radius, bool trigger)
	{
		GameObject go = Prefabs.Child(parent, "ColliderObj");
		go.tag = tag;
		if (layer != null) {
			go.layer = LayerMask.NameToLayer(layer);
		}
		Ball(go, radius, trigger);
		return go;
	}

	static GameObject Blank(string name)
	{
		return Keep(Prefabs.Template(name, "Untagged"));
	}

	// A state of an animator's controller with its clip.
	static AnimatorState State(string name, int layer, float length, bool loop, params AnimationEvent[] events)
	{
		return new AnimatorState { name = name, layer = layer, length = length, loop = loop, events = events };
	}

	// ===== aliens: kind 0 PIYO, 1 MOEBIUS (carries a rock on a tractor beam), 2 ANEMONE (warps in)
	static GameObject Enemy(string name, int kind, GameObject charge, GameObject chargeCurve, GameObject fire)
	{
		GameObject go = Keep(Prefabs.Template(name, "Enemy", typeof(Animator), typeof(CS_Enemy)));
		Body(go, 10f, CS_Enemy.DEFAULTDRAG, RigidbodyConstraints.FreezePositionZ);
		var e = go.GetComponent<CS_Enemy>();
		e.ColliderObj = Hit(go, "Enemy", "Enemy", ENEMY_RADIUS, false);
		e.Pf_Charge = charge;
		e.Pf_Charge_curve = chargeCurve;
		e.Pf_Fire = fire;
		if (kind == 0) {
			Prefabs.Child(go, "model/head", typeof(Renderer));
		} else {
			Prefabs.Child(go, "model/body", typeof(Renderer));
			Prefabs.Child(go, "model/hatch", typeof(Renderer));
		}
		if (kind == 1) {
			Prefabs.Child(go, "tractorBeam", typeof(Renderer));
		}
		return go;
	}

	// ===== torpedoes: the trigger along the body points where it flies (LookRotation toward HomeBase)
	static GameObject Torpedo(string name, float mass = 1f)
	{
		GameObject go = Keep(Prefabs.Template(name, "Torpedo", typeof(CS_Torpedo)));
		Body(go, mass, TORPEDO_DRAG, RigidbodyConstraints.FreezePositionZ);
		var t = go.GetComponent<CS_Torpedo>();
		t.ColliderObj = Prefabs.Child(go, "ColliderObj");
		t.ColliderObj.tag = "Torpedo";
		Capsule(t.ColliderObj, -TORPEDO_LENGTH / 2f + TORPEDO_RADIUS, TORPEDO_LENGTH / 2f - TORPEDO_RADIUS, TORPEDO_RADIUS, true);
		t.Model = Prefabs.Child(go, "model", typeof(Renderer));
		t.Particle = Prefabs.Child(go, "particle", typeof(ParticleSystem));
		return go;
	}

	// Rocks hang from a MOEBIUS on a spring; the moon has none. Solid colliders, so the moon's
	// OnCollisionEnter meets the aliens' solid ones.
	static GameObject Rock(string name, float radius, bool hanging)
	{
		GameObject go = Keep(Prefabs.Template(name, "Untagged", typeof(Animator), typeof(CS_Rock)));
		Body(go, 1f, hanging ? 2f : 0f, hanging ? RigidbodyConstraints.None : RigidbodyConstraints.FreezePositionZ);
		if (hanging) {
			SpringJoint spring = go.AddComponent<SpringJoint>();
			spring.spring = 50f;
			spring.damper = 2f;
		}
		Hit(go, "Rock", null, radius, false);
		Prefabs.Child(go, "Tail", typeof(ParticleSystem)).SetActive(false);
		return go;
	}

	static GameObject Shard(string name)
	{
		GameObject go = Keep(Prefabs.Template(name, "Untagged", typeof(CS_RockShard)));
		Body(go, 1f, 0f, RigidbodyConstraints.FreezePositionZ);
		Ball(go, SHARD_RADIUS, true);
		return go;
	}

	// The laser that a LazerSphere rock and the planet fire toward HomeBase.
	static GameObject Lazer()
	{
		GameObject go = Keep(Prefabs.Template("Pf_Lazer", "Untagged", typeof(Animator), typeof(CS_Lazer)));
		var l = go.GetComponent<CS_Lazer>();
		l.testMarker = Prefabs.Child(go, "testMarker");
		l.lazer = Prefabs.Child(go, "lazer");
		Prefabs.Child(go, "lazer/Beam", typeof(ParticleSystem));
		l.reflection = Prefabs.Child(go, "reflection", typeof(ParticleSystem));
		return go;
	}

	// ===== the planet: a sphere of radius 600 (CS_Planet.RADIUS) that comes down from y 1750 at z 150
	static GameObject Planet(GameObject lazer)
	{
		GameObject go = Keep(Prefabs.Template("Pf_Planet", "Untagged", typeof(Animator), typeof(CS_Planet)));
		Body(go, 100f, 8f, RigidbodyConstraints.None).isKinematic = true;
		go.GetComponent<CS_Planet>().Pf_Lazer = lazer;
		Hit(go, "Planet", "Enemy", CS_Planet.RADIUS, true);
		Prefabs.Child(go, "shell/spinAxis/thePlanet_v4", typeof(Renderer));
		Prefabs.Child(go, "shell/spinAxis/hole_particle", typeof(ParticleSystem));
		// Two torpedo holes on the surface, facing the camera; the planet's Awake tilts each one by acos(0.25) about X,
		// which brings it onto the z = 0 plane, and Fire turns each muzzle about Z to aim it downward.
		GameObject smoke = Keep(Prefabs.Template("Pf_smoke", "Untagged", typeof(ParticleSystem)));
		for (int i = 0; i < 2; i++) {
			GameObject muzzle = Prefabs.Child(go, "muzzle_" + i, typeof(Animator), typeof(CS_PlanetHole));
			var hole = muzzle.GetComponent<CS_PlanetHole>();
			hole.Pf_smoke = smoke;
			hole.hole = Prefabs.Child(muzzle, "hole_xroot/hole");
			hole.hole.transform.localPosition = new Vector3(0f, 0f, -CS_Planet.RADIUS);
			// The hole opens with smoke, fires a torpedo partway, and is ready again at the end: later than the
			// slowest order to fire (2.5 s), so that the two holes take turns.
			muzzle.GetComponent<Animator>().AddState(State("PlanetHole_fire", 0, 2.8f, false,
				new AnimationEvent(0f, "AnimationEventHandler", "SMOKE"), new AnimationEvent(1f, "AnimationEventHandler", "FIRE"),
				new AnimationEvent(2.8f, "AnimationEventHandler", "READY")));
		}
		// Twelve laser poles in a ring round the planet's top, which faces down once the planet turns.
		for (int i = 0; i < CS_Planet.STAYING_D; i++) {
			GameObject pole = Prefabs.Child(go, "lazerRoot/lazerPole_" + i);
			pole.transform.localRotation = Quaternion.Euler(0f, 360f / CS_Planet.STAYING_D * i, 0f);
			GameObject root = Prefabs.Child(pole, "root", typeof(Renderer));
			root.transform.localPosition = new Vector3(0f, 400f, 450f);
			Prefabs.Child(root, "muzzle").transform.localPosition = new Vector3(0f, 20f, 0f);
		}
		return go;
	}

	// ===== the space animal: its model's animator raises the events, passed on to CS_Animal
	static GameObject Animal()
	{
		GameObject go = Keep(Prefabs.Template("Pf_Animal", "Untagged", typeof(CS_Animal)));
		Body(go, 1000f, 1f, RigidbodyConstraints.FreezePositionZ);
		var a = go.GetComponent<CS_Animal>();
		a.ColliderObj = Hit(go, "Animal", null, ANIMAL_RADIUS, false);
		a.Model = Prefabs.Child(go, "animal_p5", typeof(Animator), typeof(CS_AnimationEventHandler));
		a.Model.GetComponent<CS_AnimationEventHandler>().Obj_parent = go;
		foreach (string part in new[] { "arm_L_6faces_p5", "arm_R_6faces_p4", "body_p10" }) {
			Prefabs.Child(a.Model, "animal_p5/" + part, typeof(Renderer));
		}
		a.Hand_L = Prefabs.Child(a.Model, "hand_L");
		a.Hand_L.transform.localPosition = new Vector3(-80f, 30f, 0f);
		a.Hand_R = Prefabs.Child(a.Model, "hand_R");
		a.Hand_R.transform.localPosition = new Vector3(80f, 30f, 0f);
		// The body plays on layer 0, the left arm on 1 and the right arm on 2. An arm twirls, counting each turn
		// and swishing, until CS_Animal sets its throw bool; at that loop's end it throws.
		Animator model = a.Model.GetComponent<Animator>();
		const string EVENT = "AnimationEventOccured";
		for (int layer = 1; layer <= 2; layer++) {
			string side = layer == 1 ? "L" : "R";
			AnimatorState twirl = State("arm_" + side + "_twirl", layer, 0.5f, true,
				new AnimationEvent(0f, EVENT, "SOUND_SWING"), new AnimationEvent(0.45f, EVENT, "TWIRL_COUNT_" + side));
			twirl.next = "arm_" + side + "_throw";
			twirl.nextWhen = "throw_" + side;
			model.AddState(twirl);
			model.AddState(State("arm_" + side + "_throw", layer, 0.4f, false, new AnimationEvent(0.2f, EVENT, "THROW_" + side)));
			model.AddState(State("arm_" + side + "_damage", layer, 0.5f, false));
			model.AddState(State("arm_" + side + "_die", layer, 0.4f, false));
		}
		model.AddState(State("body_damage", 0, 1f, false, new AnimationEvent(1f, EVENT, "DAMAGE_OVER")));
		model.AddState(State("body_die", 0, 0.4f, false));
		Prefabs.Child(go, "test");
		return go;
	}

	static GameObject Slot()
	{
		GameObject go = Keep(Prefabs.Template("Pf_Slot", "Untagged", typeof(CS_Slot)));
		go.GetComponent<CS_Slot>().movePoint = Prefabs.Child(go, "movePoint");
		Prefabs.Child(go, "movePoint/testMesh", typeof(Renderer));
		return go;
	}

	static GameObject Explosion(string name)
	{
		return Keep(Prefabs.Template(name, "Untagged", typeof(ParticleSystem), typeof(CS_Explosion)));
	}

	// ===== messages put under the camera, and the digits they show
	static GameObject Message(string name, params string[] animated)
	{
		GameObject go = Keep(Prefabs.Template(name, "Untagged", typeof(CS_Effect)));
		foreach (string child in animated) {
			Prefabs.Child(go, child, typeof(Animator));
		}
		return go;
	}

	static GameObject StageStart()
	{
		GameObject go = Message("Pf_Mes_StageStart", "mes_stage", "mes_wave", "mes_quota");
		var e = go.GetComponent<CS_Effect>();
		e.Pf_num0 = Blank("Pf_num0");
		e.Pf_num1 = Blank("Pf_num1");
		e.Pf_num2 = Blank("Pf_num2");
		e.Pf_num3 = Blank("Pf_num3");
		e.Pf_num4 = Blank("Pf_num4");
		e.Pf_num5 = Blank("Pf_num5");
		e.Pf_num6 = Blank("Pf_num6");
		e.Pf_num7 = Blank("Pf_num7");
		e.Pf_num8 = Blank("Pf_num8");
		e.Pf_num9 = Blank("Pf_num9");
		e.Pf_question = Blank("Pf_question");
		e.keta_stage_0 = Prefabs.Child(go, "mes_stage/keta_0");
		e.keta_stage_1 = Prefabs.Child(go, "mes_stage/keta_1");
		e.keta_wave_0 = Prefabs.Child(go, "mes_wave/keta_0");
		e.keta_wave_1 = Prefabs.Child(go, "mes_wave/keta_1");
		e.keta_quota_0 = Prefabs.Child(go, "mes_quota/keta_0");
		e.keta_quota_1 = Prefabs.Child(go, "mes_quota/keta_1");
		e.keta_quota_2 = Prefabs.Child(go, "mes_quota/keta_2");
		return go;
	}

	// ===== what the game director drops and, at the end, brings on
	static GameObject Item()
	{
		GameObject go = Keep(Prefabs.Template("Pf_Item", "Untagged", typeof(CS_Item)));
		Body(go, 1f, 0f, RigidbodyConstraints.FreezePositionZ);
		Ball(go, ITEM_RADIUS, true);
		go.GetComponent<CS_Item>().Obj_particle = Prefabs.Child(go, "particle", typeof(ParticleSystem));
		return go;
	}

	// The cheering crowd, put at the Earth's centre and turned to the camera: 36 people round its rim.
	static GameObject EndPeople(GameObject camera)
	{
		GameObject go = Keep(Prefabs.Template("Pf_EndPeople", "Untagged", typeof(CS_EndPeople)));
		go.GetComponent<CS_EndPeople>().gCamera = camera;
		GameObject root = Prefabs.Child(go, "root", typeof(Animator));
		for (int i = 0; i < 36; i++) {
			GameObject node = Prefabs.Child(root, "node_" + i.ToString("00"), typeof(Animator));
			node.transform.localRotation = Quaternion.Euler(0f, 0f, 10f * i);
			node.transform.localPosition = node.transform.localRotation * new Vector3(0f, EARTH_RADIUS, 0f);
		}
		return go;
	}
}
