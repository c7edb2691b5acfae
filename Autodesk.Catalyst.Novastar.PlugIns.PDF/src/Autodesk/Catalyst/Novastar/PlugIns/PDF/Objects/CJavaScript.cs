/*
 * Produces JavaScript source text for a PDF document and its 3D annotation. A static constructor
 * builds two fixed scripts once. The first is an animation controller that runs in the 3D context
 * and steps the scene's first animation on each time event. The second is a document-level
 * controller that applies snapshots (node visibility, material colours, description text) and
 * views as playback time passes. The document script is split into a prefix that ends inside an
 * open init() body and a suffix that closes it, so GetDocumentJavascript can splice whatever
 * JSSnapshots holds into init(). The per-action methods return short scripts that first link the
 * two controllers through GetInitAnimJavascript and then start playback; because
 * GetDocumentJavascript clears JSSnapshots and SnapshotIndex, text meant for one document has to
 * be in JSSnapshots before that call.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    public partial class CJavaScript
    {
        /// <summary>
        /// Script for the 3D annotation context; it defines AnimationController and ends by
        /// creating the global Animation that document-level script reaches as context3D.Animation.
        /// </summary>
        private static string JSAnimationControl;
        /// <summary>
        /// Document-level script up to the opening of init() inside DocumentAnimationController; it
        /// is not complete JavaScript until JSDocumentSuffix is appended after it.
        /// </summary>
        private static string JSDocument;
        /// <summary>
        /// Closes init(), calls it, closes DocumentAnimationController and creates the global
        /// animationController.
        /// </summary>
        private static string JSDocumentSuffix;
        /// <summary>
        /// Text spliced between JSDocument and JSDocumentSuffix, so it lands inside the body of
        /// init() and can reach the controller's local snapshots, timeline and views arrays through
        /// the closure. It starts out null, which C# string concatenation treats as empty.
        /// </summary>
        private static string JSSnapshots;              
        /// <summary>
        /// Snapshot index that GetBookmarkJavascript writes into the play script it returns;
        /// GetDocumentJavascript sets it back to 0.
        /// </summary>
        private static int SnapshotIndex;

        /// <summary>
        /// Runs once before the class is first used, so the three script strings are assembled a
        /// single time and the getters below return the text built here.
        /// </summary>
        static CJavaScript()
        {
            SnapshotIndex = 0;
            // AnimationController wraps one scene animation. Its state lives in closure variables
            // declared further down; JavaScript hoists those declarations, and the this.* methods
            // are only called after construction has initialised them.
            JSAnimationControl = "function AnimationController(inAnimation)\n";
            JSAnimationControl = JSAnimationControl + "{\n";
            // play only sets the flag; registerTimeHandler then hooks TimerCallback to the runtime
            // if it is not hooked yet, so repeated play calls add no second handler.
            JSAnimationControl = JSAnimationControl + "\tthis.play = function()\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\trunning = true;\n";
            JSAnimationControl = JSAnimationControl + "\t\tregisterTimeHandler();\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            // pause unregisters the time handler but keeps currentPosition, so a later play
            // resumes from the same point.
            JSAnimationControl = JSAnimationControl + "\tthis.pause = function()\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\trunning = false;\n";
            JSAnimationControl = JSAnimationControl + "\t\tregisterTimeHandler();\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            // reset stops playback and rewinds currentPosition to 0 without restarting;
            // playSnapshot and the time-range action follow it with play().
            JSAnimationControl = JSAnimationControl + "\tthis.reset = function()\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tcurrentPosition = 0;\n";
            JSAnimationControl = JSAnimationControl + "\t\trunning = false;\n";
            // Shows the start of the range for forward or ping-pong play and the end of the range
            // for backward play.
            JSAnimationControl = JSAnimationControl + "\t\tanimation.currentTime = goingForward || pingpong ? startpos : endpos;\n";
            JSAnimationControl = JSAnimationControl + "\t\tscene.update();\n";
            // The scene is refreshed now and once more on the next time event through
            // Update_Scene_Delay.
            JSAnimationControl = JSAnimationControl + "\t\tUpdate_Scene_Delay();    \n";
            JSAnimationControl = JSAnimationControl + "\t\tif (pingpong)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tgoingForward = true;\n";
            JSAnimationControl = JSAnimationControl + "\t\tregisterTimeHandler();\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            // Reversing direction mirrors the position so the visible frame does not jump. With
            // animation_length 10 and currentPosition 3, switching to backward sets 7, and
            // TimerCallback maps 7 backward to the same offset 3. The smoothing curve satisfies
            // s(1-f) = 1-s(f), so this holds for any smoothness. Position 0 is left as it is.
            JSAnimationControl = JSAnimationControl + "\tthis.setPlayForward = function( f )\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tif(goingForward != f && currentPosition != 0)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tcurrentPosition = animation_length - currentPosition;\n";
            JSAnimationControl = JSAnimationControl + "\t\tgoingForward    = f;\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            JSAnimationControl = JSAnimationControl + "\tthis.setLoop              = function(inLoop){loop = inLoop;}\n";
            JSAnimationControl = JSAnimationControl + "\tthis.setPingPong          = function(inPing){pingpong = inPing;}\n";
            // Clamped only from above; a negative t is stored unchanged.
            JSAnimationControl = JSAnimationControl + "\tthis.setCurrentPosition   = function( t ) { currentPosition = Math.min(t, animation_length); }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.setPlaySpeed         = function( s ) { playSpeed = s; }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.setSmoothness        = function( s ) { smoothness = s; }\n";
            // Times are offsets into the animation; animation_length becomes the span that
            // TimerCallback measures currentPosition against. The throw passes a plain string, not
            // an Error object.
            JSAnimationControl = JSAnimationControl + "\tthis.setPlayRange = function(starttime, endtime)\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tif(starttime > endtime)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tthrow ('setPlayRange() Error: starttime cannot be AFTER endtime.');\n";
            JSAnimationControl = JSAnimationControl + "\t\tstartpos = starttime;\n";
            JSAnimationControl = JSAnimationControl + "\t\tendpos = endtime;\n";
            JSAnimationControl = JSAnimationControl + "\t\tanimation_length = endpos - startpos;\n";
            // docCallback starts as an empty object, so setDocCallback must run before this;
            // GetInitAnimJavascript does so at the head of every generated action script.
            JSAnimationControl = JSAnimationControl + "\t\tdocCallback.setPlayRange(starttime, endtime);\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            JSAnimationControl = JSAnimationControl + "\tthis.setDocCallback = function(inDocCallback)\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tdocCallback = inDocCallback;\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getAnimation         = function() { return animation;       }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getRunning           = function() { return running;         }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getGoingForward      = function() { return goingForward;    }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getPingPong          = function() { return pingpong;        }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getPlaySpeed         = function() { return playSpeed;       }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getLoop              = function() { return loop;            }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getCurrentPostion    = function() { return currentPosition; }\n";
            JSAnimationControl = JSAnimationControl + "\tthis.getAnimationPosition = function() { return animation.currentTime - animation.startTime; }\n";
            // Absolute end of the play range (animation.startTime + endpos); updateAnimation
            // compares the absolute tick time against it to decide whether to advance its cursors.
            JSAnimationControl = JSAnimationControl + "\tthis.getEndTime\t\t      = function() { return animation.startTime + endpos; }\n";
            JSAnimationControl = JSAnimationControl + "\tvar animation        = inAnimation;\n";
            JSAnimationControl = JSAnimationControl + "\tvar currentPosition  = 0;\n";
            JSAnimationControl = JSAnimationControl + "\tvar running          = false;\n";
            JSAnimationControl = JSAnimationControl + "\tvar goingForward     = true;\n";
            JSAnimationControl = JSAnimationControl + "\tvar activated        = false;\n";
            JSAnimationControl = JSAnimationControl + "\tvar loop             = false;\n";
            JSAnimationControl = JSAnimationControl + "\tvar pingpong         = false;\n";
            JSAnimationControl = JSAnimationControl + "\tvar playSpeed        = 1;\n";
            JSAnimationControl = JSAnimationControl + "\tvar smoothness       = 0;\n";
            JSAnimationControl = JSAnimationControl + "\tvar Me               = this;\n";
            JSAnimationControl = JSAnimationControl + "\tvar ONE_HALF         = 0.5;\n";
            JSAnimationControl = JSAnimationControl + "\tvar startpos         = 0;\n";
            // Until setPlayRange is called, the range covers the whole animation: startpos is 0,
            // and endpos and animation_length both equal animation.length.
            JSAnimationControl = JSAnimationControl + "\tvar endpos           = animation.length;\n";
            JSAnimationControl = JSAnimationControl + "\tvar animation_length = animation.length;\n";
            JSAnimationControl = JSAnimationControl + "\tvar isHandlerRegistered = false;\n";
            JSAnimationControl = JSAnimationControl + "  var camera = scene.cameras.getByIndex( 0 );\n";
            JSAnimationControl = JSAnimationControl + "\tvar docCallback = {};\n";

            JSAnimationControl = JSAnimationControl + "\tvar timeHandler = new TimeEventHandler();\n";
            // TimerCallback is a function declaration, hoisted within the constructor, so it can
            // be assigned here before its text appears.
            JSAnimationControl = JSAnimationControl + "\ttimeHandler.onEvent = TimerCallback;\n";

            // Keeps registration in step with running. It activates the animation and adds the
            // handler when running with none registered, and removes the handler when stopped with
            // one registered. The other two combinations do nothing, so repeated calls are
            // harmless.
            JSAnimationControl = JSAnimationControl + "\tfunction registerTimeHandler()\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tif(running && !isHandlerRegistered)\n";
            JSAnimationControl = JSAnimationControl + "\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tscene.activateAnimation(animation);\n";
            JSAnimationControl = JSAnimationControl + "\t\t\truntime.addEventHandler(timeHandler);\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tisHandlerRegistered = true;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tconsole.println('Registered: ' + animation.name);\n";
            JSAnimationControl = JSAnimationControl + "\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t\telse if(!running && isHandlerRegistered)\n";
            JSAnimationControl = JSAnimationControl + "\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\truntime.removeEventHandler(timeHandler);\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tisHandlerRegistered = false;\n";
            JSAnimationControl = JSAnimationControl + "\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";

            // One-shot handler: on the next time event it updates the scene and removes itself,
            // giving a second refresh after reset's immediate scene.update().
            JSAnimationControl = JSAnimationControl + "\tfunction Update_Scene_Delay()\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tvar delayer = new TimeEventHandler();\n";
            JSAnimationControl = JSAnimationControl + "\t\tdelayer.onEvent = function() { scene.update(); runtime.removeEventHandler(delayer);};\n";
            JSAnimationControl = JSAnimationControl + "\t\truntime.addEventHandler(delayer);\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";

            // Per-tick step. It advances currentPosition, handles reaching the end of the range,
            // maps the position through the smoothing curve to an absolute animation time, and
            // reports that time to docCallback.
            JSAnimationControl = JSAnimationControl + "\tfunction TimerCallback(event)\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            // A stopped controller unregisters on its next tick instead of advancing.
            JSAnimationControl = JSAnimationControl + "\t\tif(!running)\n";
            JSAnimationControl = JSAnimationControl + "\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tregisterTimeHandler();\n";
            JSAnimationControl = JSAnimationControl + "\t\t\treturn;\n";
            JSAnimationControl = JSAnimationControl + "\t\t}\n";
            // Elapsed time scaled by playSpeed; a speed of 2 covers the range in half the time.
            JSAnimationControl = JSAnimationControl + "\t\tcurrentPosition = currentPosition + (event.deltaTime * playSpeed);\n";
            JSAnimationControl = JSAnimationControl + "\t\tif (currentPosition > animation_length)\n";
            JSAnimationControl = JSAnimationControl + "\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tif(loop || pingpong)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t{\n";
            // Wraps rather than clamps and keeps the overshoot. With animation_length 4 and
            // currentPosition 9.5, floor(9.5/4) = 2, so the position becomes 9.5 - 8 = 1.5.
            JSAnimationControl = JSAnimationControl + "\t\t\t\tcurrentPosition -= Math.floor(currentPosition / animation_length) * animation_length;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t\t\telse\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t{\n";
            // Without loop or ping-pong, play stops exactly at the end of the range; the next tick
            // sees running false and unregisters.
            JSAnimationControl = JSAnimationControl + "\t\t\t\trunning = false;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\tcurrentPosition = animation_length;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t}\n";
            // Ping-pong flips direction at each end. Without loop, reaching the end while going
            // backward finishes the cycle: playback stops at position 0 facing forward, so one
            // forward pass and one backward pass are played.
            JSAnimationControl = JSAnimationControl + "\t\t\tif(pingpong)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\tif(!loop && !goingForward)\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t\trunning = false;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t\tcurrentPosition = 0;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t\tgoingForward = true;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\telse\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t\t\tgoingForward = !goingForward;\n";
            JSAnimationControl = JSAnimationControl + "\t\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t\t}\n";
            // Base is the start of the range in absolute time; with a zero-length range nothing is
            // added and the frame stays at that start.
            JSAnimationControl = JSAnimationControl + "\t\tvar currentTime = animation.startTime  + startpos;\n";
            JSAnimationControl = JSAnimationControl + "\t\tif(animation_length > 0)\n";
            JSAnimationControl = JSAnimationControl + "\t\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\t\tvar fraction = currentPosition / animation_length;\n";
            // Blends linear progress with a cosine ease weighted by smoothness, then divides by 1
            // + smoothness so the result still runs from 0 to 1. With smoothness 1 and fraction
            // 0.25, the ease is 0.5 - 0.5*cos(0.25π) ≈ 0.146, giving (0.25 + 0.146) / 2 ≈ 0.198,
            // slower than linear near the start. With smoothness 0 the result is just fraction.
            JSAnimationControl = JSAnimationControl + "\t\t\tsmoothedValue = (fraction + (ONE_HALF - ONE_HALF * Math.cos( fraction * Math.PI )) * smoothness) / (1 + smoothness);\n";
            // Backward play reads the same curve from the far end of the range.
            JSAnimationControl = JSAnimationControl + "\t\t\tcurrentTime += (goingForward ? animation_length * smoothedValue : animation_length * (1 - smoothedValue));\n";
            JSAnimationControl = JSAnimationControl + "\t\t}\n";
            JSAnimationControl = JSAnimationControl + "\t\tanimation.currentTime = currentTime;\n";
            // Called on every running tick with the absolute time; the document controller uses it
            // to trigger views and snapshots.
            JSAnimationControl = JSAnimationControl + "\t\tdocCallback.updateAnimation(animation.currentTime);\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";

            // On each mouse-up it logs the first camera's position to the console; it stays
            // registered for the controller's lifetime and does not touch playback.
            JSAnimationControl = JSAnimationControl + "\tvar mouseHandler = new MouseEventHandler();\n";
            JSAnimationControl = JSAnimationControl + "\tmouseHandler.onMouseUp = true;\n";
            JSAnimationControl = JSAnimationControl + "\tmouseHandler.onEvent = function(event)\n";
            JSAnimationControl = JSAnimationControl + "\t{\n";
            JSAnimationControl = JSAnimationControl + "\t\tconsole.println('mouseEvent');\n";
            JSAnimationControl = JSAnimationControl + "\t\tconsole.println(camera.position);\n";
            JSAnimationControl = JSAnimationControl + "\t}\n";
            JSAnimationControl = JSAnimationControl + "\truntime.addEventHandler(mouseHandler);\n";
            JSAnimationControl = JSAnimationControl + "}\n";
            // Creates the controller for the scene's first animation as the global Animation.
            // Document script reaches it by this name as context3D.Animation, so the name must
            // stay in step with GetInitAnimJavascript and the context3d.Animation calls.
            JSAnimationControl = JSAnimationControl + "var Animation = new AnimationController(scene.animations.getByIndex(0));";

            // Document-level script: data constructors plus DocumentAnimationController, left open
            // inside init() so JSSnapshots can be inserted there.
            StringBuilder JS_DocumentSB = new StringBuilder();
            // Plain record for one snapshot: its time, the names of nodes to hide, and two
            // parallel arrays pairing mesh names with Material values.
            JS_DocumentSB.Append("function Snapshot(inTime, inInvisibleComponents, inMaterials, inComponentsWithMaterialOverride, inDescription) {\n");
            JS_DocumentSB.Append("    this.time = inTime;\n");
            JS_DocumentSB.Append("    this.invisibleComponents = inInvisibleComponents;\n");
            JS_DocumentSB.Append("    this.materials = inMaterials;\n");
            JS_DocumentSB.Append("    this.componentsWithMaterialOverride = inComponentsWithMaterialOverride;\n");
            JS_DocumentSB.Append("    this.description = inDescription;\n");
            JS_DocumentSB.Append("}\n");

            // activateSnapshot reads each colour as a three-element array indexed 0 to 2.
            JS_DocumentSB.Append("function Material(inAmbientColor, inDiffuseColor, inEmissiveColor, inSpecularColor) {\n");
            JS_DocumentSB.Append("    this.ambientColor = inAmbientColor;\n");
            JS_DocumentSB.Append("    this.diffuseColor = inDiffuseColor;\n");
            JS_DocumentSB.Append("    this.emissiveColor = inEmissiveColor;\n");
            JS_DocumentSB.Append("    this.specularColor = inSpecularColor;\n");
            JS_DocumentSB.Append("}\n");
        
            // Receives the document object (this at document level) so updateDescription can find
            // the Description field; the 3D context arrives later through setContext.
            JS_DocumentSB.Append("function DocumentAnimationController(inDocument)\n");
            JS_DocumentSB.Append("{\n");
            // animate gates updateAnimation. currentSnapshotIndex and currentViewIndex are cursors
            // that only move forward one entry at a time, so entries fire in array order.
            JS_DocumentSB.Append("\tvar animate = true;\n");
            JS_DocumentSB.Append("\tvar currentSnapshotIndex = 0;\n");
            JS_DocumentSB.Append("\tvar snapshots = new Array();\n");
            JS_DocumentSB.Append("\tvar timeline = new Array();\n");
            JS_DocumentSB.Append("\tvar currentViewIndex = 0;\n");
            JS_DocumentSB.Append("\tvar views = new Array();\n");
            JS_DocumentSB.Append("\tvar document = inDocument;\n");
            JS_DocumentSB.Append("\tvar context3d = {};\n");
            JS_DocumentSB.Append("\tthis.setContext = function(inContext)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tcontext3d = inContext;\n");
            JS_DocumentSB.Append("\t}\n");
            // Called through docCallback whenever the AnimationController's range changes. It
            // turns triggering back on and moves each cursor to the first entry whose time is at
            // or after starttime, leaving it at 0 if none qualifies. With snapshot times [0, 2, 5]
            // and starttime 3, currentSnapshotIndex becomes 2.
            JS_DocumentSB.Append("\tthis.setPlayRange = function(starttime, endtime)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tanimate = true;\n");
            JS_DocumentSB.Append("\t\tcurrentSnapshotIndex = 0;\n");
            JS_DocumentSB.Append("\t\tcurrentViewIndex = 0;\n");
            JS_DocumentSB.Append("\t\tconsole.println('setPlayRange(' + starttime + ',' + endtime + ')');\n");
            JS_DocumentSB.Append("\t\tfor(i = 0; i < snapshots.length; i++)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tif(snapshots[i].time >= starttime)\n");
            JS_DocumentSB.Append("\t\t    {\n");
            JS_DocumentSB.Append("\t\t\t\tcurrentSnapshotIndex = i;\n");
            JS_DocumentSB.Append("\t\t\t\tconsole.println('currentSnapshotIndex = ' + currentSnapshotIndex);\n");
            JS_DocumentSB.Append("\t\t\t\tbreak;\n");
            JS_DocumentSB.Append("\t\t    }\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tfor(i = 0; i < views.length; i++)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tif(views[i].time >= starttime)\n");
            JS_DocumentSB.Append("\t\t    {\n");
            JS_DocumentSB.Append("\t\t\t\tcurrentViewIndex = i;\n");
            JS_DocumentSB.Append("\t\t\t\tconsole.println('currentViewIndex = ' + currentViewIndex);\n");
            JS_DocumentSB.Append("\t\t\t\tbreak;\n");
            JS_DocumentSB.Append("\t\t    }\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Writes to the form field named Description when the document has one; otherwise
            // nothing happens.
            JS_DocumentSB.Append("\tthis.updateDescription = function(description)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tvar textfield = document.getField ('Description');\n");
            JS_DocumentSB.Append("\t\tif(textfield)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\ttextfield.value = description;\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Fires at most one view and one snapshot per tick, each once the tick time reaches
            // the cursor's entry. A cursor advances only while the time is still before the
            // range's end, so at the end the last triggered entry stays current; playPrevious and
            // playNext count from it.
            JS_DocumentSB.Append("\tthis.updateAnimation = function(currentTime)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(!animate)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\treturn;\n");
            JS_DocumentSB.Append("\t\t}\n");
            // The cursor is used both to read the trigger time and as the view number passed to
            // setView.
            JS_DocumentSB.Append("\t\tif(currentViewIndex < views.length && currentTime >= views[currentViewIndex].time)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tcontext3d.runtime.setView(currentViewIndex, true);\n");
            JS_DocumentSB.Append("\t\t\tif (currentTime < context3d.Animation.getEndTime())\n");
            JS_DocumentSB.Append("\t\t\t{\n");
            JS_DocumentSB.Append("\t\t\t\tcurrentViewIndex++;\n");
            JS_DocumentSB.Append("\t\t\t\tconsole.println('currentViewIndex++ = ' + currentViewIndex);\n");
            JS_DocumentSB.Append("\t\t\t}\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tif(currentSnapshotIndex < snapshots.length && currentTime >= snapshots[currentSnapshotIndex].time)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t    console.println('CurrentTime = ' + currentTime + '; End time= ' + context3d.Animation.getEndTime());\n");
            // this is the document controller here because TimerCallback calls the method as
            // docCallback.updateAnimation.
            JS_DocumentSB.Append("\t\t    this.activateSnapshot(currentSnapshotIndex);\n");
            JS_DocumentSB.Append("\t\t\tif (currentTime < context3d.Animation.getEndTime())\n");
            JS_DocumentSB.Append("\t\t\t{\n");
            JS_DocumentSB.Append("\t\t\t\tcurrentSnapshotIndex++;\n");
            JS_DocumentSB.Append("\t\t\t\tconsole.println('CurrentSnapshotIndex++ = ' + currentSnapshotIndex);\n");
            JS_DocumentSB.Append("\t\t\t}\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Needs at least two timeline entries and a current snapshot past the first.
            JS_DocumentSB.Append("\tthis.playFirst = function()\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(timeline.length > 1 && currentSnapshotIndex > 0)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tthis.playSnapshot(0);\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Does nothing at the first snapshot.
            JS_DocumentSB.Append("\tthis.playPrevious = function()\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(currentSnapshotIndex > 0)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tthis.playSnapshot(currentSnapshotIndex - 1);\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Steps only while a later timeline entry exists; at the last entry nothing happens.
            JS_DocumentSB.Append("\tthis.playNext = function()\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(currentSnapshotIndex + 1 < timeline.length)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tthis.playSnapshot(currentSnapshotIndex + 1);\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Unlike playNext, this replays the last entry even when it is already current.
            JS_DocumentSB.Append("\tthis.playLast = function()\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(timeline.length > 1)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tthis.playSnapshot(timeline.length - 1);\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t}\n");
            // Clamps snapshotIndex into the timeline, plays the segment that ends at that entry's
            // time, and shows the target snapshot and view at once. An empty timeline makes it a
            // no-op.
            JS_DocumentSB.Append("\tthis.playSnapshot = function(snapshotIndex)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tif(timeline.length <= 0)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\treturn;\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tif(snapshotIndex < 0)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tsnapshotIndex = 0;\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\telse if(snapshotIndex >= timeline.length)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tsnapshotIndex = timeline.length - 1;\n");
            JS_DocumentSB.Append("\t\t}\n");
            // The segment starts at the previous entry's time, or at timeline[0] for indexes 0 and
            // 1. With timeline [0, 2, 5, 9], index 3 gives the range 5 to 9 and index 0 gives 0 to
            // 0.
            JS_DocumentSB.Append("\t\tvar startTime = timeline[0];\n");
            JS_DocumentSB.Append("\t\tif(snapshotIndex > 1)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tstartTime = timeline[snapshotIndex - 1];\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tvar endTime = timeline[snapshotIndex];\n");
            // This calls back into this controller's setPlayRange, which sets animate to true
            // again and re-seeks both cursors.
            JS_DocumentSB.Append("\t\tcontext3d.Animation.setPlayRange(startTime, endTime);\n");
            JS_DocumentSB.Append("\t\t// Immediately activate the current snapshot and view without animate.\n");
            JS_DocumentSB.Append("\t\tthis.activateSnapshot(snapshotIndex);\n");
            // The snapshot index doubles as the view number.
            JS_DocumentSB.Append("\t\tcontext3d.runtime.setView(snapshotIndex, true);\n");
            JS_DocumentSB.Append("\t\tcurrentSnapshotIndex = snapshotIndex;\n");
            // Must come after setPlayRange, which turned animate on. With it off, ticks in this
            // segment fire no further views or snapshots, so the target state applied above stays
            // on screen.
            JS_DocumentSB.Append("\t\tanimate = false;\n");
            // reset moves to the segment start and play registers the time handler; in the reverse
            // order, reset would stop the run just started.
            JS_DocumentSB.Append("\t\tcontext3d.Animation.reset();\n");
            JS_DocumentSB.Append("\t\tcontext3d.Animation.play();\n");
            JS_DocumentSB.Append("\t}\n");
            // Rebuilds a snapshot's state from scratch. Every node is made visible first, so
            // hiding done by earlier snapshots does not carry over, and then the listed names are
            // hidden.
            JS_DocumentSB.Append("\tthis.activateSnapshot = function(snapshotIndex)\n");
            JS_DocumentSB.Append("\t{\n");
            JS_DocumentSB.Append("\t\tfor(i = 0; i < context3d.scene.nodes.count; i++)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tnode = context3d.scene.nodes.getByIndex(i);\n");
            JS_DocumentSB.Append("\t\t\tnode.visible = true;\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tvar invisibleModels = snapshots[snapshotIndex].invisibleComponents;\n");
            JS_DocumentSB.Append("\t\tfor(var j in invisibleModels)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tmodel = context3d.scene.nodes.getByName(invisibleModels[j]);\n");
            JS_DocumentSB.Append("\t\t\tmodel.visible = false;\n");
            JS_DocumentSB.Append("\t\t}\n");
            // materials[i] belongs to componentsWithMaterialOverride[i]. Names with no matching
            // mesh are skipped, and colours are set channel by channel on each mesh's existing
            // material.
            JS_DocumentSB.Append("\t\tvar componentsWithMaterialOverride = snapshots[snapshotIndex].componentsWithMaterialOverride;\n");
            JS_DocumentSB.Append("\t\tfor(i = 0; i < componentsWithMaterialOverride.length; i++)\n");
            JS_DocumentSB.Append("\t\t{\n");
            JS_DocumentSB.Append("\t\t\tmesh = context3d.scene.meshes.getByName(componentsWithMaterialOverride[i]);\n");
            JS_DocumentSB.Append("\t\t\tif(mesh)\n");
            JS_DocumentSB.Append("\t\t\t{\n");
            JS_DocumentSB.Append("\t\t\t\tmaterial = snapshots[snapshotIndex].materials[i];\n");
            JS_DocumentSB.Append("\t\t\t\tmesh.material.ambientColor.set(material.ambientColor[0], material.ambientColor[1], material.ambientColor[2]);\n");
            JS_DocumentSB.Append("\t\t\t\tmesh.material.diffuseColor.set(material.diffuseColor[0], material.diffuseColor[1], material.diffuseColor[2]);\n");
            JS_DocumentSB.Append("\t\t\t\tmesh.material.emissiveColor.set(material.emissiveColor[0], material.emissiveColor[1], material.emissiveColor[2]);\n");
            JS_DocumentSB.Append("\t\t\t\tmesh.material.specularColor.set(material.specularColor[0], material.specularColor[1], material.specularColor[2]);\n");
            JS_DocumentSB.Append("\t\t\t}\n");
            JS_DocumentSB.Append("\t\t}\n");
            JS_DocumentSB.Append("\t\tthis.updateDescription(snapshots[snapshotIndex].description);\n");
            JS_DocumentSB.Append("\t}\n");
            // init() is left open here; JSSnapshots follows this line, so snapshot script runs
            // during the controller's construction, inside its closure.
            JS_DocumentSB.Append("\tfunction init() {\n");
            JS_DocumentSB.Append("\t\tconsole.println('Init');\n");
            JSDocument = JS_DocumentSB.ToString();

            StringBuilder JS_DocumentSuffixSB = new StringBuilder();
            // Closes init() and runs it from the constructor before animationController is
            // assigned.
            JS_DocumentSuffixSB.Append("\t}\n");
            JS_DocumentSuffixSB.Append("\tinit();\n");
            JS_DocumentSuffixSB.Append("}\n");
            // At document level this is the document object; the generated action scripts refer to
            // this global by name.
            JS_DocumentSuffixSB.Append("var animationController = new DocumentAnimationController(this);\n");
            JSDocumentSuffix = JS_DocumentSuffixSB.ToString();
        }

        /// <summary>
        /// Script to install in the 3D annotation; the action scripts from this class depend on the
        /// global Animation it defines.
        /// </summary>
        public static string GetAnimationControlJavascript()
        {
            return JSAnimationControl;
        }

        // Combines the main document JS plus all of the snapshots.
        public static string GetDocumentJavascript()
        {
            // JSSnapshots is null before anything has been stored there, and C# concatenation
            // treats null as an empty string.
            string result = JSDocument + JSSnapshots + JSDocumentSuffix;
            // Clearing both fields starts the next document at snapshot 0 with no leftover
            // snapshot text. A second call with nothing new stored returns a document script whose
            // init() body holds only its log line.
            JSSnapshots = string.Empty;
            SnapshotIndex = 0;
            return result;
        }

        /// <summary>
        /// Prefix shared by every action script. It takes the first 3D annotation on page pageIndex
        /// and then wires the two controllers both ways: the document controller can drive the 3D
        /// context, and the animation controller can report back through docCallback.
        /// </summary>
        public static string GetInitAnimJavascript(int pageIndex)
        {
            // Starting from null works because null + string yields the string.
            string js = null;
            // Get the animation context and object.
            js = js + "var context = getAnnots3D(" + pageIndex + ")[0].context3D;\n";
            js = js + "var anim = context.Animation;\n";

            // Set up callbacks.
            js = js + "animationController.setContext(context);\n";
            // Must come before any setPlayRange or play call, since the animation controller's
            // docCallback is an empty object until it is set.
            js = js + "anim.setDocCallback(animationController);\n";
            return js;
        }

        /// <summary>
        /// Action script that plays one snapshot's segment through playSnapshot, which clamps the
        /// index into the timeline at run time.
        /// </summary>
        public static string GetPlayJavascript(int pageIndex, int snapshotIndex)
        {
            string js = null;
            // Get the animation context and object.
            js = js + GetInitAnimJavascript(pageIndex);
            // Invariant culture keeps the number free of culture-specific formatting inside the
            // script.
            js = js + "animationController.playSnapshot(" + snapshotIndex.ToString(CultureInfo.InvariantCulture) + ");\n";
            return js;
        }

        /// <summary>
        /// Action script for an explicit time range that drives the AnimationController directly.
        /// Its setPlayRange still reaches the document controller through docCallback, so snapshots
        /// inside the range are applied as playback passes them.
        /// </summary>
        public static string GetPlayJavascript(int pageIndex, double startTime, double endTime)
        {
            string js = null;

            // A negative page index produces no script at all.
            if (pageIndex < 0)
            {
                return string.Empty;
            }

            // The clamps keep the range from being reversed, so setPlayRange never throws: (-2,
            // -5) becomes 0 to 0, and (3, 1) becomes 3 to 3.
            if (startTime < 0)
            {
                startTime = 0;
            }

            if (endTime < startTime)
            {
                endTime = startTime;
            }

            js = js + GetInitAnimJavascript(pageIndex);
            // Invariant culture writes 1.5 as "1.5"; a comma as decimal separator would split one
            // argument into two in the generated call.
            js = js + "anim.setPlayRange(" + startTime.ToString(CultureInfo.InvariantCulture) + "," + endTime.ToString(CultureInfo.InvariantCulture) + ");\n";
            // reset follows setPlayRange so the rewind uses the new startpos and endpos; play then
            // starts the time handler.
            js = js + "anim.reset();\n";
            js = js + "anim.play();";
            return js;
        }

        /// <summary>
        /// Action for the first snapshot; the limit checks happen in the script when the action
        /// runs.
        /// </summary>
        public static string GetPlayFirstJavascript(int pageIndex)
        {
            string js = null;
            // Get the animation context and object.
            js = js + GetInitAnimJavascript(pageIndex);
            js = js + "animationController.playFirst();";
            return js;
        }

        /// <summary>
        /// Action that steps back one snapshot from the controller's current cursor.
        /// </summary>
        public static string GetPlayPreviousJavascript(int pageIndex)
        {
            string js = null;
            // Get the animation context and object.
            js = js + GetInitAnimJavascript(pageIndex);
            js = js + "animationController.playPrevious();";
            return js;
        }

        /// <summary>
        /// Action that steps forward one snapshot from the controller's current cursor.
        /// </summary>
        public static string GetPlayNextJavascript(int pageIndex)
        {
            string js = null;
            // Get the animation context and object.
            js = js + GetInitAnimJavascript(pageIndex);
            js = js + "animationController.playNext();";
            return js;
        }

        /// <summary>
        /// Action that jumps to the last timeline entry.
        /// </summary>
        public static string GetPlayLastJavascript(int pageIndex)
        {
            string js = null;
            // Get the animation context and object.
            js = js + GetInitAnimJavascript(pageIndex);
            js = js + "animationController.playLast();";
            return js;
        }

        /// <summary>
        /// Builds the action script for a bookmark and passes that bookmark's data to
        /// GenerateSnapshotJS under the same SnapshotIndex. startTime and endTime reach only
        /// GenerateSnapshotJS; the returned script plays by index alone.
        /// </summary>
        public static string GetBookmarkJavascript(
            int pageIndex,
            double startTime,
            double endTime,
            string description,
            IList<string> listInvisibleModels,
            Dictionary<string, Autodesk.Catalyst.Components.Interfaces.Core.Material> dictModelMaterial)
        {
            string js = null;
            // The play script captures SnapshotIndex as it stands before GenerateSnapshotJS is
            // called.
            js = js + GetPlayJavascript(pageIndex, SnapshotIndex);
            GenerateSnapshotJS(startTime, endTime, SnapshotIndex, description, listInvisibleModels, dictModelMaterial);
            return js;
        }

        /// <summary>
        /// Has the shape of a Regex MatchEvaluator for escaping text inside a JavaScript string
        /// literal. A CRLF pair becomes the two characters backslash and n, and any other match
        /// gets a backslash in front, so a quote ' becomes \'.
        /// </summary>
        private static string Match(Match match)
        {
            if (match.Value == "\r\n")
            {
                return @"\n";
            }
            return @"\" + match.Value;
        }
    }
}
