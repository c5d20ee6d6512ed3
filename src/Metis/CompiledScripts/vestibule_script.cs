/*
 * Plays a branching text-and-image story from one long Execute method, which shows text and menus
 * and moves between labelled locations with goto. Execute creates the first images itself and
 * starts two background tasks that create the other backgrounds and poses, and it awaits both
 * before any of those images is shown. Local flags and counters record what has been seen and
 * chosen. Each location reads them to pick its description and menu, and the resolve, irene_conf,
 * irene_happ and edgar_happ counters steer which ending plays. The private helpers wrap the image,
 * audio and GUI services.
 */
namespace Metis.CompiledScripts
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Threading.Tasks;
    using Metis;
    using Metis.Framework;
    using Metis.Graphics;
    using Metis.Input;
    using Metis.Scripting;
    using Metis.Scripting.Libraries;
    using Metis.Scripting.Services;
    using Metis.Services;
    using Metis.Tasking;
    
    /// <summary>
    /// All of the story runs in Execute. The helpers below reach the GUI and image libraries
    /// through _commands, which is inherited from Script and filled by the base constructor this
    /// class forwards its commands to.
    /// </summary>
    public class vestibule_script : Script
    {
        /// <summary>
        /// Default duration passed to FadeTo and FadeToAsync whenever a helper is called without
        /// its own fade time. imgtween overrides it with 0.1 so pose swaps are quick.
        /// </summary>
        private const Single FADE_TIME = 1;
        
        /// <summary>
        /// Set by the first nap in the compartment and never cleared. Before it is set, the aisle
        /// and lounge are empty and the window shows the night view. Afterwards the girl and the
        /// man with the newspaper appear, the window shows the foggy daytime view, and later naps
        /// print only the short text.
        /// </summary>
        private Boolean nap;
        
        /// <summary>
        /// Every image created in Execute is added here, including those created on the background
        /// tasks; that is why a thread-safe bag is used rather than a List. scene walks the whole
        /// bag to fade everything out, so an image left out of it would not be faded by a scene
        /// change.
        /// </summary>
        private ConcurrentBag<IImageDrawable> imgs = new ConcurrentBag<IImageDrawable>();
        
        public vestibule_script(ScriptCommands commands) : 
            base(commands)
        {
        }
        
        /// <summary>
        /// Changes the backdrop. Every tracked image, the new background included, starts fading to
        /// 0 through FadeToAsync, and then fade_in centres the new background, aligns it to the
        /// bottom and fades it to 1. fade_in reads the image's Position, so a background the loader
        /// task has not created yet must not be passed here.
        /// </summary>
        private void scene(IImageDrawable newBg)
        {
            ImageLibrary imageLibrary = _commands.GetLibrary<ImageLibrary>();
            // A ConcurrentBag enumerator works on a snapshot, so images a loader task adds while
            // this loop runs are not faded in this pass.
            foreach (IImageDrawable img in imgs)
            {
                // The returned fade is discarded rather than awaited, so the old images are still
                // fading out while fade_in starts on the new background.
                imageLibrary.FadeToAsync(img, 0, FADE_TIME);
            }
            fade_in(newBg);
        }
        
        /// <summary>
        /// Looks up the audio manager from the service locator on every call instead of keeping it,
        /// then starts the named background track.
        /// </summary>
        private void music(String song)
        {
            IAudioManager am = MetisServices.Get<IAudioManager>();
            am.PlayBGM(song);
        }
        
        /// <summary>
        /// Narrows the caller's Double to the Single that FadeOutBGM takes. Callers pass 1 so the
        /// old track fades out before the next one is started.
        /// </summary>
        private void fade_out_music(Double fadeTime)
        {
            IAudioManager am = MetisServices.Get<IAudioManager>();
            am.FadeOutBGM(((Single)(fadeTime)));
        }
        
        /// <summary>
        /// Prints the view from the window. The text depends only on nap, so the same menu choice
        /// reads as night before the first nap and as foggy daytime after it. Every caller returns
        /// to the location it came from.
        /// </summary>
        private void window()
        {
            if (!this.nap)
            {
                // Night view, shown only while nap is still false.
                _commands.GetLibrary<GuiLibrary>().ShowText("I can\'t see very far out the window, since it\'s dark and kind of foggy out. In the far off distance, I can" +
                        " make out the hazy glow of city lights, flickering in and out of existence as thi" +
                        "ck curtains of snow fly past.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I won\'t be arriving until sundown tomorrow. There\'s still a long way to go until we\'re" +
                        " reunited.");
                // The early return means the daytime lines below are reached only after the first
                // nap has set nap.
                return ;
            }
            _commands.GetLibrary<GuiLibrary>().ShowText("A thick, rolling fog stretched out for as far as the eye can see. I can make out the d" +
                    "istant shapes of hills, but the only thing I see clearly is the endless blanket of" +
                    " snow that continues to fall from the overcast sky.");
            _commands.GetLibrary<GuiLibrary>().ShowText("It appears to be daytime, but the gray haze makes it hard to get a clear grasp on what t" +
                    "ime of day it is.");
        }
        
        /// <summary>
        /// Shorthand used for backgrounds and for most first appearances: centre anchor and the
        /// default fade time.
        /// </summary>
        private void fade_in(IImageDrawable img)
        {
            fade_in(img, ImagePosition.Center, FADE_TIME);
        }
        
        /// <summary>
        /// Centre placement with a duration chosen by the caller. imgtween uses this overload with
        /// 0.1 for fast pose changes.
        /// </summary>
        private void fade_in(IImageDrawable img, Single fadeTime)
        {
            fade_in(img, ImagePosition.Center, fadeTime);
        }
        
        /// <summary>
        /// Places the image horizontally by anchor, puts its bottom edge on the bottom of the
        /// virtual screen, and only then fades it to full opacity. All layout uses the draw
        /// manager's VirtualWidth and VirtualHeight.
        /// </summary>
        private void fade_in(IImageDrawable img, ImagePosition position, Single fadeTime)
        {
            // Only a starting value. Each accepted anchor overwrites it, and any other enum value
            // throws before x is used.
            Int32 x = ((Int32)(img.Position.X));
            IDrawManager drawManager = MetisServices.Get<IDrawManager>();
            // Each anchor centres the image on a fraction of the virtual width. With a virtual
            // width of 1280 and an image 400 wide, Left gives 1280/5 − 200 = 56, Center gives 640
            // − 200 = 440 and Right gives 1024 − 200 = 824.
            switch (position)
            {
                case ImagePosition.Left:
                    x = ((Int32)(((drawManager.VirtualWidth / 5) 
                                - (img.Width / 2))));
                    break;
                case ImagePosition.Center:
                    x = ((Int32)(((drawManager.VirtualWidth / 2) 
                                - (img.Width / 2))));
                    break;
                case ImagePosition.Right:
                    x = ((Int32)((((drawManager.VirtualWidth * 4) / 5) 
                                - (img.Width / 2))));
                    break;
                default:
                    // Values outside the three anchors are rejected before any position is set or
                    // fade is started.
                    throw new ArgumentOutOfRangeException("position");
            }
            // Bottom-aligns the image: y is the screen height minus the image height. A 720-high
            // screen and a 500-high pose give y = 220, and a full-height background lands at 0.
            img.SetPosition(x, (drawManager.VirtualHeight - img.Height));
            _commands.GetLibrary<ImageLibrary>().FadeTo(img, 1, fadeTime);
        }
        
        private void fade_in(IImageDrawable img, ImagePosition position)
        {
            fade_in(img, position, FADE_TIME);
        }
        
        /// <summary>
        /// Pauses the script through the tasking library. It is used for the gaps on the black
        /// screen in the resolve ending.
        /// </summary>
        private void wait(Double seconds)
        {
            Concurrency.Wait(((Single)(seconds)));
        }
        
        /// <summary>
        /// Shows the options and returns the value from ShowMenu minus one, so the first option
        /// maps to case 0, which is the numbering every switch in Execute uses. With three options,
        /// a result of 3 from the library becomes 2.
        /// </summary>
        private Int32 menu(params String[] options)
        {
            Int32 choice = _commands.GetLibrary<GuiLibrary>().ShowMenu(options);
            return (choice - 1);
        }
        
        /// <summary>
        /// Plays a one-shot sound effect by name, such as the door, soda and brake sounds used in
        /// Execute.
        /// </summary>
        private void sound(String se)
        {
            IAudioManager am = MetisServices.Get<IAudioManager>();
            am.PlaySFX(se);
        }
        
        /// <summary>
        /// Swaps a character's displayed pose. The current pose fades out and the new one fades in
        /// at the centre, both over 0.1, and then the caller's variable is pointed at the new pose.
        /// Because img is passed by ref, the next imgtween or fade_out on the same variable targets
        /// the pose now on screen.
        /// </summary>
        private void imgtween(ref IImageDrawable img, IImageDrawable newImg)
        {
            fade_out(img, 0.1f);
            fade_in(newImg, 0.1f);
            // The later fade_out(irene) calls and tween calls depend on this update to hit the
            // visible pose. Code that shows a pose with fade_in instead sets irene or edgar by
            // hand for the same reason.
            img = newImg;
        }
        
        /// <summary>
        /// Fades to zero over the default time. The image stays in imgs, so a later fade_in or
        /// scene call can bring it back.
        /// </summary>
        private void fade_out(IImageDrawable img)
        {
            fade_out(img, FADE_TIME);
        }
        
        private void fade_out(IImageDrawable img, Single fadeTime)
        {
            _commands.GetLibrary<ImageLibrary>().FadeTo(img, 0, fadeTime);
        }
        
        /// <summary>
        /// Runs the whole story. Images needed before the loading waits are created at once; the
        /// rest come from two background tasks that are awaited just before the aisle is first
        /// drawn. Each location is a label. Every menu there ends in a goto, in a continue inside
        /// one of the conversation loops, or in a fall-through into the next label. All story state
        /// is held in the locals declared below, so every label in this method shares it.
        /// </summary>
        public override void Execute()
        {
            // The image library also creates every drawable. The loader lambdas below capture this
            // local.
            ImageLibrary imgFactory = _commands.GetLibrary<ImageLibrary>();
            // These three are created on this thread because they are shown before the loaders are
            // awaited. The black backdrop uses CreateImage, and the others use the transparent
            // variant.
            IImageDrawable bg_black = imgFactory.CreateImage("BG/black");
            imgs.Add(bg_black);
            IImageDrawable outside_train = imgFactory.CreateTransparentImage("BG/outside_train");
            imgs.Add(outside_train);
            IImageDrawable conductor = imgFactory.CreateTransparentImage("char/conductor");
            imgs.Add(conductor);
            // These stay null until the background task assigns them. The lambda captures the
            // locals themselves, so after the await these variables hold the created images. None
            // of them may be used before backgroundsLoaded has been awaited.
            IImageDrawable bg_train_aisle = null;
            IImageDrawable bg_train_exit = null;
            IImageDrawable bg_train_end = null;
            IImageDrawable bg_train_diner = null;
            IImageDrawable bg_train_sleeper = null;
            // Creates the train backgrounds off the script thread while the opening text plays.
            // Backgrounds go on layer 0 and character poses on layer 1. Each image is added to
            // imgs so that scene can fade it.
            Task backgroundsLoaded = Concurrency.StartBackground(() =>
            {
                // Each background gets its layer before it is added to imgs, so by the time scene
                // can enumerate it, the layer is already set.
                bg_train_aisle = imgFactory.CreateTransparentImage("BG/carriage_BG");
                bg_train_aisle.SetLayer(MetisServices.Get<LayerManager>()[0]);
                imgs.Add(bg_train_aisle);
                bg_train_exit = imgFactory.CreateTransparentImage("BG/emergencyexit_BG");
                bg_train_exit.SetLayer(MetisServices.Get<LayerManager>()[0]);
                imgs.Add(bg_train_exit);
                bg_train_end = imgFactory.CreateTransparentImage("BG/end_BG");
                bg_train_end.SetLayer(MetisServices.Get<LayerManager>()[0]);
                imgs.Add(bg_train_end);
                bg_train_diner = imgFactory.CreateTransparentImage("BG/diner_BG");
                bg_train_diner.SetLayer(MetisServices.Get<LayerManager>()[0]);
                imgs.Add(bg_train_diner);
                bg_train_sleeper = imgFactory.CreateTransparentImage("BG/sleeper_BG");
                bg_train_sleeper.SetLayer(MetisServices.Get<LayerManager>()[0]);
                imgs.Add(bg_train_sleeper);
            });
            // Character poses, which are also null until their loader finishes. irene and edgar,
            // declared after them, are the current-pose variables that imgtween swaps. They get
            // their starting poses only at the end of the loader.
            IImageDrawable irene_happy = null;
            IImageDrawable irene_angry = null;
            IImageDrawable irene_stare = null;
            IImageDrawable irene_concerned = null;
            IImageDrawable irene_evasive = null;
            IImageDrawable irene_intimate = null;
            IImageDrawable irene_kitty = null;
            IImageDrawable edgar_angry = null;
            IImageDrawable edgar_concerned = null;
            IImageDrawable edgar_evasive = null;
            IImageDrawable edgar_kitty = null;
            IImageDrawable edgar_happy = null;
            IImageDrawable irene = null;
            IImageDrawable edgar = null;
            // Creates every character pose on layer 1, above the layer-0 backgrounds, and adds
            // each one to imgs.
            Task charactersLoaded = Concurrency.StartBackground(() =>
            {
                irene_happy = imgFactory.CreateTransparentImage("char/irene_happy");
                irene_happy.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_happy);
                irene_angry = imgFactory.CreateTransparentImage("char/irene_angry");
                irene_angry.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_angry);
                irene_stare = imgFactory.CreateTransparentImage("char/irene_stare");
                irene_stare.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_stare);
                irene_concerned = imgFactory.CreateTransparentImage("char/irene_concerned");
                irene_concerned.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_concerned);
                irene_evasive = imgFactory.CreateTransparentImage("char/irene_evasive");
                irene_evasive.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_evasive);
                irene_kitty = imgFactory.CreateTransparentImage("char/irene_kitten");
                irene_kitty.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_kitty);
                irene_intimate = imgFactory.CreateTransparentImage("char/irene_intimate");
                irene_intimate.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(irene_intimate);
                edgar_happy = imgFactory.CreateTransparentImage("char/gale_happy");
                edgar_happy.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(edgar_happy);
                edgar_angry = imgFactory.CreateTransparentImage("char/gale_angry");
                edgar_angry.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(edgar_angry);
                edgar_concerned = imgFactory.CreateTransparentImage("char/gale_concerned");
                edgar_concerned.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(edgar_concerned);
                edgar_evasive = imgFactory.CreateTransparentImage("char/gale_evasive");
                edgar_evasive.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(edgar_evasive);
                edgar_kitty = imgFactory.CreateTransparentImage("char/gale_cat");
                edgar_kitty.SetLayer(MetisServices.Get<LayerManager>()[1]);
                imgs.Add(edgar_kitty);
                // Starting values for the current-pose variables: irene begins as the happy pose
                // and edgar as the evasive one, the same pose that is faded in when Edgar is first
                // met.
                irene = irene_happy;
                edgar = edgar_evasive;
            });
            // Story flags. compartment and lounge mark first visits so the long descriptions play
            // only once. met_irene, nap_knows_irene, irene_aware, irene_aware_ask and
            // asleep_touching move the Irene conversation forward, and edgar_aware, met_edgar,
            // met_edgar_calm and edgar_decided do the same for Edgar. steal, sat_with_irene and
            // wrong make sure one-time effects happen only once.
            Boolean compartment = false;
            Boolean lounge = false;
            Boolean met_irene = false;
            Boolean steal = false;
            Boolean nap_knows_irene = false;
            Boolean irene_aware = false;
            Boolean irene_aware_ask = false;
            Boolean asleep_touching = false;
            Boolean edgar_decided = false;
            Boolean edgar_aware = false;
            Boolean met_edgar = false;
            Boolean met_edgar_calm = false;
            Boolean sat_with_irene = false;
            Boolean wrong = false;
            Boolean gave_into_temptation = false;
            // irene_sub counts choices that bring Gale closer to Irene. Once it is above 1, the
            // next visit to the compartment brings Irene to the door. For example, answering 'You
            // know it!' gives 1, and the first time Gale sits beside her gives 2, which is enough.
            Int32 irene_sub = 0;
            // resolve starts at 5. If it is below 4 when the aisle is entered, the drifting ending
            // plays. If it is above 7, the emergency brake is unlocked at the exit.
            Int32 resolve = 5;
            // irene_happ and edgar_happ start at 5, and only a value above 5 makes that character
            // join Gale after the brake is pulled. edgar_happ must also still equal exactly 5 for
            // Edgar to accept a conversation in the lounge.
            Int32 irene_happ = 5;
            Int32 edgar_happ = 5;
            // irene_conf starts at 5 and decides which way many resolve changes go. Above 5,
            // accepting Irene's advances lowers resolve; at 5 or below, several of those choices
            // raise it. Edgar's trial answers move it by 2 in either direction.
            Int32 irene_conf = 5;
            Int32 loyalty = 5;
            Int32 duty = 5;
            Int32 napping = 0;
            // The opening on the platform uses only the images created above, because the loaders
            // may still be running at this point.
            scene(bg_black);
            music("intro");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: So here we are...");
            scene(outside_train);
            _commands.GetLibrary<GuiLibrary>().ShowText("I trudge through the thickening layer of soft, crumbly snow that has been growing o" +
                    "n the station platform.");
            _commands.GetLibrary<GuiLibrary>().ShowText("The biting cold of the sharp evening breeze stings my cheeks. A recently-knitted scarf" +
                    " safeguards my neck from the cold and my mittens keep my hands warm, but my face" +
                    " is vulnerable against the merciless December wind.");
            // The conductor stands at the left anchor, one fifth of the way across the virtual
            // width.
            fade_in(conductor, ImagePosition.Left);
            _commands.GetLibrary<GuiLibrary>().ShowText("Conductor: Last boarding call for the Mobil Limited!");
            _commands.GetLibrary<GuiLibrary>().ShowText("Fearing that I might be left behind, I dash toward the conductor. Behind me, the whe" +
                    "els of my luggage draw lines tracing my path through the snow.");
            _commands.GetLibrary<GuiLibrary>().ShowText("I thrust my crumpled ticket into the hand of the conductor. He glances at it, and the" +
                    "n at me, and smiles.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Conductor: Hurry aboard, then. You\'ve got quite a trip ahead of you.");
            scene(bg_black);
            _commands.GetLibrary<GuiLibrary>().ShowText("I thank the conductor and climb aboard the train. This car is pretty crowded, but it\'" +
                    "s not the one I\'m assigned to. Hopefully, mine is less stuffy.");
            _commands.GetLibrary<GuiLibrary>().ShowText("I shove my way down the center aisle, weaving between people who are in the process o" +
                    "f storing away their luggage. As I go, my suitcase keeps smacking into people, but" +
                    " it\'s their own fault for standing in the aisle.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Finally, I manage to tear through the crowd and make it to the door connecting this car" +
                    " to the one ahead of it.");
            // The intro track fades out during the text that follows. The train track starts only
            // after both loaders have finished.
            fade_out_music(1);
            _commands.GetLibrary<GuiLibrary>().ShowText("As soon as I open the door, the train starts moving. The sudden movement causes me to" +
                    " lurch forward. Caught unprepared, I tumble into the next car and plant my face o" +
                    "n the floor of the center aisle.");
            // Both loaders must finish before any of their images is used; after these waits every
            // pose and background variable is set. This is the only place the tasks are awaited,
            // which lets loading overlap the opening text.
            Concurrency.Await(backgroundsLoaded);
            Concurrency.Await(charactersLoaded);
            scene(bg_train_aisle);
            music("train");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Thanks for the warning.");
            _commands.GetLibrary<GuiLibrary>().ShowText("I climb to my feet, expecting to hear someone chuckle at how dumb I must have looked" +
                    ".");
            _commands.GetLibrary<GuiLibrary>().ShowText("...But no one laughs, because here\'s no one else on the car.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...?");
            _commands.GetLibrary<GuiLibrary>().ShowText("That\'s strange. Passengers were packed in the last car like sardines. Am I really th" +
                    "e only passenger assigned to this car? Then again, it\'s not that strange now that" +
                    " I think about it. I am riding until the end of the route, so maybe we\'re being or" +
                    "ganized by destination.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I guess no one else is going to be stuck on here all night like me.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Oh well. All the better for me. I won\'t have to deal with kids blaring their music, cou" +
                    "ples arguing in a language I don\'t understand, or babies crying all night long. I" +
                    " can just take a seat, relax, and enjoy the ride.");
        // The hub of the story, entered again after almost every conversation. On each entry it
        // redraws the aisle, checks for the resolve ending, and then picks the description and
        // menu from the flags, checking the most advanced state first.
        SceneStart:
            scene(bg_train_aisle);
            // Worked case: resolve starts at 5. Answering Irene with 'It's none of my business'
            // twice lowers it to 3, and the next time control reaches this label the story goes
            // straight to the credits.
            if ((resolve < 4))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("I wonder just how long I\'ve been on this damned train.");
                _commands.GetLibrary<GuiLibrary>().ShowText("No matter how many times I rest, no matter how many people I talk to, it seems li" +
                        "ke I never get any closer to my destination.");
                scene(bg_black);
                wait(2);
                _commands.GetLibrary<GuiLibrary>().ShowText("I guess it doesn\'t matter. Maybe it\'s better this way.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I guess all there is left to do is to wait and see where the train takes me.");
                wait(2);
                // Skips both the exit and the Irene endings; TheEnd only shows the credits.
                goto TheEnd;
            }
            _commands.GetLibrary<GuiLibrary>().ShowText("Currently: The aisle");
            // asleep_touching is checked before met_irene because, once Irene has been told she
            // can't keep running, she is no longer found in the aisle. The compartment menu offers
            // her instead.
            if (asleep_touching == true)
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("It doesn\'t look like anyone else is in this car. I could go into my compartment or c" +
                        "heck out the door to the next car.");
            }
            else if (met_irene == true)
            {
                // Shown after Gale has first talked to her, because met_irene is set inside the
                // Irene loop.
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene is sitting toward the back of the car. I could talk to her, take a nap in my " +
                        "compartment or check out the door to the next car.");
            }
            else if ((nap == true))
            {
                // Shown on aisle visits after the nap until Gale talks to her through 'Talk to the
                // girl', which leads to Nap and from there to the loop that sets met_irene.
                _commands.GetLibrary<GuiLibrary>().ShowText("...?");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a girl sitting in an aisle seat near the back of the car. She must have boar" +
                        "ded while I was asleep.");
            }
            else
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("It doesn\'t look like anyone else is in this car. I could take a nap in my compartme" +
                        "nt or check out the door to the next car.");
            }
            _commands.GetLibrary<GuiLibrary>().ShowText("What should I do?");
            // The menus follow the same flag order as the descriptions above. Both chains must be
            // kept in the same order for the text and the options to match. The window choice
            // prints its text and comes back to this label.
            if (asleep_touching)
            {
                switch (menu("Go to my compartment", "Go to the next car", "Look out the window"))
                {
                    case 0:
                        // door_close plays when entering the compartment from the aisle; the
                        // compartment plays door_open when leaving.
                        sound("door_close");
                        goto Compartment;
                    case 1:
                        goto Lounge;
                    case 2:
                        window();
                        goto SceneStart;
                }
            }
            else if (met_irene)
            {
                switch (menu("Go to my compartment", "Go to the next car", "Talk to Irene", "Look out the window"))
                {
                    case 0:
                        sound("door_close");
                        goto Compartment;
                    case 1:
                        goto Lounge;
                    case 2:
                        goto Irene;
                    case 3:
                        window();
                        goto SceneStart;
                }
            }
            else if (nap)
            {
                switch (menu("Go to my compartment", "Go to the next car", "Talk to the girl", "Look out the window"))
                {
                    case 0:
                        sound("door_close");
                        goto Compartment;
                    case 1:
                        goto Lounge;
                    case 2:
                        goto Nap;
                    case 3:
                        window();
                        goto SceneStart;
                }
            }
            else
            {
                switch (menu("Go to my compartment", "Go to the next car", "Look out the window"))
                {
                    case 0:
                        sound("door_close");
                        goto Compartment;
                    case 1:
                        goto Lounge;
                    case 2:
                        window();
                        goto SceneStart;
                }
            }
        // The first meeting with the man in the lounge, reachable only once nap is set. edgar
        // still holds edgar_evasive, so after that pose is faded in, imgtween fades it out and
        // shows the happy pose.
        Edgar:
            ;
            _commands.GetLibrary<GuiLibrary>().ShowText("I walk up to the man, but he doesn\'t seem to notice me. He\'s totally engrossed in hi" +
                    "s reading.");
            fade_in(edgar_evasive);
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Um, hello?");
            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Huh? Oh, so was someone else on here.");
            imgtween(ref edgar, edgar_happy);
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Sorry, I must not have noticed you boarding. I must have been sleeping longer" +
                    " than I thought.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: How long have you been on the train?");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Longer than I\'d like.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: By the way, the name\'s Gale.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Edgar. Nice to meet you.");
            // From here on, the lounge description names Edgar and its menu offers 'Talk to
            // Edgar'.
            met_edgar = true;
            goto EdgarChat;
        // Buying a soda only prints text and then falls through into Lounge, which redraws the
        // car.
        Sodas:
            ;
            sound("soda");
            _commands.GetLibrary<GuiLibrary>().ShowText("I stick a couple quarters into the vending machine and buy a cola.");
            _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a bit of a tinny aftertaste, but the drink is refreshing.");
        // The lounge car. Its description chain runs from most to least advanced: Edgar met, Edgar
        // seen, the first visit after the nap (which also sets edgar_aware), the first visit
        // before the nap, and then the empty repeat visit.
        Lounge:
            ;
            // Redrawing with scene on every entry also fades any pose still showing, so Edgar is
            // faded in again each time he is talked to.
            scene(bg_train_diner);
            if ((met_edgar == true))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Lounge car");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a couple of vending machines toward the front and Edgar is reading a newsp" +
                        "aper.");
            }
            else if (edgar_aware == true)
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Lounge car");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a couple of vending machines toward the front and a man reading a newspape" +
                        "r.");
            }
            else if ((nap == true))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("...?");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a man sitting at one of the booths reading a newspaper. When did he get he" +
                        "re?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Lounge car");
                // Set here so the 'When did he get here?' surprise plays only on the first lounge
                // visit after the nap.
                edgar_aware = true;
            }
            else if ((lounge == false))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("I open the door dividing this car from the next and step through the vestibule.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Instead of individual seats, this car is lined with booths and tables. There\'s als" +
                        "o a couple of vending machines toward the front and a door at the far end. This m" +
                        "ust be the lounge car. There doesn\'t seem to be anyone else here.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Lounge car");
            }
            else
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Lounge car");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s a couple of vending machines toward the front and a door at the far end, b" +
                        "ut there doesn\'t seem to be anyone else here.");
            }
            // Set after the description, so the long first-visit text is shown only once.
            lounge = true;
            _commands.GetLibrary<GuiLibrary>().ShowText("What should I do?");
            // Before Edgar is met, 'Talk to the man' is offered only after the nap. The option
            // indices shift by one between these two menus, so each switch has its own numbering.
            if ((met_edgar == false))
            {
                if ((nap == true))
                {
                    switch (menu("Talk to the man", "Go to the previous car", "Buy a soda from the vending machine", "Go " +
                                "to the door"))
                    {
                        case 0:
                            goto Edgar;
                        case 1:
                            goto SceneStart;
                        case 2:
                            goto Sodas;
                        case 3:
                            goto AntechamberExit;
                    }
                }
                else
                {
                    switch (menu("Go to the previous car", "Buy a soda from the vending machine", "Go to the door"))
                    {
                        case 0:
                            goto SceneStart;
                        case 1:
                            goto Sodas;
                        case 2:
                            goto AntechamberExit;
                    }
                }
            }
            else
            {
                // 'Talk to Edgar' comes first here, and the other options keep their order, one
                // index later than in the no-nap menu.
                switch (menu("Talk to Edgar", "Go to the previous car", "Buy a soda from the vending machine", "Go " +
                            "to the door"))
                {
                    case 0:
                        // Edgar talks only while edgar_happ is still 5. Every answer to the trial
                        // question changes it, by +2 or −1, so after Gale has given advice he
                        // turns further talk down. For example, 'That must be hard' leaves it at
                        // 4.
                        if ((edgar_happ == 5))
                        {
                            goto EdgarChat;
                        }
                        // After the refusal, the lounge is redrawn and its menu is shown again.
                        _commands.GetLibrary<GuiLibrary>().ShowText("He looks busy. I think I\'ll leave him be.");
                        goto Lounge;
                    case 1:
                        goto SceneStart;
                    case 2:
                        goto Sodas;
                    case 3:
                        goto AntechamberExit;
                }
            }

        // Gale's sleeper compartment. The branches are checked in this order: Irene already on the
        // other bed, Irene's first visit once irene_sub is above 1, the first-visit monologue, and
        // otherwise straight to the shared menu below.
        Compartment:
            ;
            scene(bg_train_sleeper);
            if ((asleep_touching == true))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("There are two beds in here with my luggage resting on one of them and Irene on the" +
                        " other. There\'s also a sliding door leading out into the aisle, but it doesn\'t w" +
                        "ant to shut all the way.");
                _commands.GetLibrary<GuiLibrary>().ShowText("What should I do?");
                // 'Talk to Irene' leads to the short exchange at the top of IreneAwareLounge,
                // which comes back to this compartment.
                switch (menu("Go out into the aisle", "Talk to Irene", "Look out the window"))
                {
                    case 0:
                        sound("door_open");
                        goto SceneStart;
                    case 1:
                        goto IreneAwareLounge;
                    case 2:
                        window();
                        goto Compartment;
                }
            }
            else if (((irene_sub > 1) 
                        && (nap_knows_irene == false)))
            {
                // Set first so Irene's arrival plays only once. The branch then jumps into the
                // Irene conversation loop rather than showing the compartment menu.
                nap_knows_irene = true;
                _commands.GetLibrary<GuiLibrary>().ShowText("I slide open the door to my compartment and plop down on my bed.");
                _commands.GetLibrary<GuiLibrary>().ShowText("It can\'t be too long before the train arrives at my stop.");
                _commands.GetLibrary<GuiLibrary>().ShowText("When that time comes, I\'ll finally be reunited with you...");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("The door to my compartment slides open and someone peers inside.");
                irene = irene_happy;
                // Waits for the fade to finish so Irene is fully visible before she speaks. irene
                // was set just above so that later tweens fade this pose out.
                Concurrency.Await(irene_happy.Fade(1, 2));
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You look mighty gloomy. Seems you could use some company.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Maybe so.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene steps inside my compartment. Noticing that my luggage is presently occupying " +
                        "the other bed, she takes a seat on mine, next to me.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Well, whatever\'s bothering you, let it go for now.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...I can\'t.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Do you know what the best part about being on a train is?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: For as long as you stay aboard, you\'re cut off from the world. Nothing you d" +
                        "o matters. You\'re free to let go of your problems and let it all pass you by.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...Maybe you\'re right.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...Yeah. As long as I\'m here, I don\'t need to worry about anything.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I\'ll worry about it when I arrive.");
                goto IreneAwareLounge;
            }
            else if ((compartment == false))
            {
                // First entry only: after this monologue, control falls through into Compartment2.
                _commands.GetLibrary<GuiLibrary>().ShowText("I slide open the door to my compartment. It\'s not very big on the inside, but it\'s" +
                        " cozy. There are two beds, but since it doesn\'t seem that anyone else is in this" +
                        " car, I won\'t feel bad about tossing my luggage onto the second one.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I hop onto my bed and sprawl out. With a sigh of relief at the long-awaited opportun" +
                        "ity to relax, I stare up at the idly-rocking ceiling.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Now that the stress of catching the train has subsided, my mind has been freed to th" +
                        "ink about other things. Like my destination, and how long it\'s going to take to " +
                        "get there, and who\'s going to be waiting for me when I do.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("The distance between us is unreal. It\'s a distance so vast that I can only find the" +
                        " chance to cross it during the holidays.");
                _commands.GetLibrary<GuiLibrary>().ShowText("The train hurtles ever onward down the tracks. Each time I breathe, the distance be" +
                        "tween us has become that much smaller. As I lay here, I wonder how many breaths " +
                        "I must take until we\'re together.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...But no matter how much I try to will away the distance, there\'s nothing I can do" +
                        " to accelerate the flow of time. My painful awareness of its passage makes me al" +
                        "l the more cognizant of how torturously slow it is.");
                _commands.GetLibrary<GuiLibrary>().ShowText("The more I yearn, the more strongly I wish to be by the side of the person most imp" +
                        "ortant to me, and the more aware I become of how far away I still am.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Give it a rest.");
                _commands.GetLibrary<GuiLibrary>().ShowText("From the way I anxiously kick my feet back and forth and roll around on the bed, y" +
                        "ou\'d think I\'m a middle schooler lovesick over their first crush. Normally, I\'m " +
                        "good about not letting the distance between us bother me, but when the time finall" +
                        "y comes for us to be together, I fall to pieces.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m totally hopeless.");
                _commands.GetLibrary<GuiLibrary>().ShowText("This time is a little different, though.");
                _commands.GetLibrary<GuiLibrary>().ShowText("This time, the anticipation is accompanied by something else, a vague sense of app" +
                        "rehension that has been burrowing away inside my heart, escaping my notice by dig" +
                        "ging tunnels through my soul.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Each time I take notice, the fleeting feeling vanishes, leaving a fresh hole in its" +
                        " wake.");
                _commands.GetLibrary<GuiLibrary>().ShowText("This time, I\'m sure I\'ve caught it.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...But just like that, it\'s gone again.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("Well, there\'s no use worrying about it.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I guess I\'ll find something to do to pass the time.");
            }
        // The shared compartment menu, reached by falling through from the checks above. The short
        // description appears only from the second visit on, because compartment is set after it
        // is tested.
        Compartment2:
            ;
            _commands.GetLibrary<GuiLibrary>().ShowText("Currently: My compartment");
            if (compartment)
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("There are two beds in here with my luggage resting on one of them. There\'s also a" +
                        " sliding door leading out into the aisle, but it doesn\'t want to shut all the way." +
                        " Naturally, since it\'s my compartment, there\'s no one else in here.");
            }
            compartment = true;
            _commands.GetLibrary<GuiLibrary>().ShowText("What should I do?");
            // Index 1, 'Take a nap', is handled by the default case, and so is any other unlisted
            // value.
            switch (menu("Go out into the aisle", "Take a nap", "Look out the window"))
            {
                case 0:
                    sound("door_open");
                    goto SceneStart;
                case 2:
                    // The window choice returns to Compartment rather than Compartment2, so the
                    // Irene checks above run again.
                    window();
                    goto Compartment;
                default:
                    // The first nap prints the change from night to day and sets nap, which brings
                    // Irene and the man onto the train. Later naps print only the short text.
                    if ((nap == true))
                    {
                        _commands.GetLibrary<GuiLibrary>().ShowText("I\'m not very tired, but I don\'t feel like doing anything else. I decide to tak" +
                                "e a nap to pass the time.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I close my eyes and the rhythmic rocking of the train soon escorts me into a lig" +
                                "ht slumber.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Soon enough, my eyes blink open. It seems that I\'m awake again.");
                    }
                    else
                    {
                        _commands.GetLibrary<GuiLibrary>().ShowText("I should take advantage of the fact that this car is empty and get some sleep." +
                                " Who knows how long it\'ll be before someone boards carrying a crying baby?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I lie down on my bed and tug the blanket over myself. Plagued with thoughts of " +
                                "what awaits me at my destination, it\'s hard to convince my mind to settle down and" +
                                " allow me to rest.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I close my eyes and soon find myself drifting off to sleep.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Before I know it, my eyes are open again. A grayish light streams in through th" +
                                "e window, alerting me that it\'s no longer nighttime.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I feel a little sluggish, a sure sign that I\'ve overslept. I\'m surprised that " +
                                "nothing woke me up earlier; normally, I\'m a pretty light sleeper.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Now that I\'m thinking about it, it still seems to be pretty quiet out in the " +
                                "aisle.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I take my phone out of my pocket to check the time.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("It\'s no good. The battery is dead.");
                        nap = true;
                    }
                    napping++;
                    // Goes back through the compartment checks, so a nap can be followed straight
                    // away by Irene's visit if irene_sub is already above 1.
                    goto Compartment;
            }
        // The first talk with the girl in the aisle, available once nap is set. After her opening
        // question is answered, control falls into the Irene loop.
        Nap:
            ;
            _commands.GetLibrary<GuiLibrary>().ShowText("I approach the new passenger and decide to strike up conversation.");
            _commands.GetLibrary<GuiLibrary>().ShowText("As I approach, she notices me and smiles.");
            // irene already refers to irene_happy, so this fades that pose out and back in at the
            // centre, which is how she first appears.
            imgtween(ref irene, irene_happy);
            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Hey there. So I guess I\'m not the only one on this car.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: When did you board? I must\'ve slept through your stop.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Not too long ago. Where\'ve you been hiding?");
            _commands.GetLibrary<GuiLibrary>().ShowText("I point her toward the compartment where I had been sleeping. Although at first I h" +
                    "ad been relieved to have a car all to myself, I had been starting to have second th" +
                    "oughts about how great it really was.");
            _commands.GetLibrary<GuiLibrary>().ShowText("As much as I like my alone time, I don\'t think I could handle spending an entire day" +
                    " on a train with no one to talk to.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Besides, maybe talking with her will help pass the time and keep my mind off...well" +
                    ", keep my mind off things.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Ahh, so you\'ve been sleeping all day, huh? Planning to stay up all night?");
            switch (menu("You know it!", "Erm, not really..."))
            {
                case 0:
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Ooh, planning to have a party in your private quarters?");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Well, a party\'s no fun without any guests.");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Is there someone you think I should invite?");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: There are pretty slim pickings around here.");
                    // Worked case with the starting values: irene_conf is 5, not above 5, so
                    // resolve rises to 6 and irene_conf drops to 4. If Edgar's duty answer had
                    // already raised irene_conf to 7, the same answer would lower resolve instead.
                    irene_sub++;
                    if ((irene_conf > 5))
                    {
                        resolve--;
                    }
                    else
                    {
                        resolve++;
                        irene_conf--;
                    }
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: By the way, the name\'s Irene. Nice to meet you!");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Irene, huh? That\'s a pretty name. I\'m Gale.");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Ooh, Gale. Very mysterious! I like that.");
                    break;
                case 1:
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Don\'t look so spooked. I didn\'t mean anything by it.");
                    // Declining leaves irene_sub unchanged and raises resolve only while
                    // irene_conf is 5 or more.
                    if ((irene_conf >= 5))
                    {
                        resolve++;
                    }
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: By the way, the name\'s Irene. Nice to meet you!");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m Gale.");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Ooh, Gale. Very mysterious! I like that.");
                    break;
            }
        // The basic conversation with Irene, entered again from the aisle once met_irene is set.
        // The loop keeps offering the question menu until Gale sits down or leaves.
        Irene:
            ;
            while (true)
            {
                // Set on every pass, so the aisle offers 'Talk to Irene' after the first exchange,
                // even if Gale leaves straight away.
                met_irene = true;
                _commands.GetLibrary<GuiLibrary>().ShowText("What should I say to her?");
                switch (menu("Do you have the time?", "Where are you headed?", "Mind if I sit with you?", "I\'ll see" +
                            " you around."))
                {
                    // case 0 shares its body with default, so any index without its own case
                    // replays the time question.
                    case 0:
                    default:
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Hey, do you have the time?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Oh, sure. Let\'s see...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("...");
                        // Two pose swaps around her line. irene ends on irene_happy again, so
                        // later tweens start from that pose.
                        imgtween(ref irene, irene_kitty);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...I guess I lost my watch. Bummer.");
                        imgtween(ref irene, irene_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I see. I was just wondering what time of day it is so I know how much time " +
                                "I have to kill.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: When did you board?");
                        _commands.GetLibrary<GuiLibrary>().ShowText(@"Irene: Not too long ago. To be honest, I kind of dozed off after I sat down, so I don't know how long it's been.");
                        // continue goes back to the question menu without leaving the loop.
                        continue;
                    case 1:
                        imgtween(ref irene, irene_evasive);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Oh, nowhere special. Just going home for the holidays.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("She averts her eyes and turns away from me when she answers. I get the impression" +
                                " that she doesn\'t feel comfortable talking about it.");
                        continue;
                    case 2:
                        // Leaves the loop by jumping to SitWithIrene, which comes right after it.
                        goto SitWithIrene;
                    case 3:
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Don\'t be a stranger.");
                        goto SceneStart;
                }
            }
        // Sitting beside Irene. The first time, while steal is false, plays the long scene in
        // which Gale dozes off and wakes with Irene holding on to Gale's arm. After that, only the
        // small-talk version below runs.
        SitWithIrene:
            ;
            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Be my guest!");
            if ((steal == false))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("She removes her bag from the window seat and pulls her legs up to allow me to p" +
                        "ass by. I take the empty window seat.");
                // Guarded so that sitting down again adds to irene_sub only once.
                if ((sat_with_irene == false))
                {
                    irene_sub++;
                    sat_with_irene = true;
                }
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: So, where are you headed?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m going to visit someone. I moved across the country, so we don\'t get to" +
                        " see each other very often.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Is it family?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Not exactly.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I look away. She laughs teasingly and tugs on my arm.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Someone special, then?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Yeah. Someone I haven\'t seen in a very long time.");
                imgtween(ref irene, irene_evasive);
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Is that so...");
                _commands.GetLibrary<GuiLibrary>().ShowText("A wistful look passes over her face and she lapses into silence.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                // Irene's pose fades before the silence. The scene call below then starts fading
                // every tracked image and redraws the aisle for the waking scene.
                fade_out(irene);
                _commands.GetLibrary<GuiLibrary>().ShowText("Not wanting to be the first person to break the silence, nor wanting to ack" +
                        "nowledge that it exists, I turn my head and rest it against the window." +
                        " I gaze through the cold, foggy glass and watch as formless shapes " +
                        "rush by in the depths of the fog.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                _commands.GetLibrary<GuiLibrary>().ShowText("...");
                scene(bg_train_aisle);
                napping++;
                _commands.GetLibrary<GuiLibrary>().ShowText("Suddenly, my eyes snap open. I don\'t know when I fell asleep.");
                _commands.GetLibrary<GuiLibrary>().ShowText("I find myself leaning against the window. My temple is numb from being presse" +
                        "d against the cold glass for so long.");
                _commands.GetLibrary<GuiLibrary>().ShowText("...?");
                _commands.GetLibrary<GuiLibrary>().ShowText("There\'s also something attached to my arm.");
                _commands.GetLibrary<GuiLibrary>().ShowText("It appears to be Irene.");
                _commands.GetLibrary<GuiLibrary>().ShowText("She still hasn\'t let go of my arm. Both of her arms are wrapped around mine" +
                        " and her head is resting on my shoulder. The rhythmic rising and falling of he" +
                        "r chest and the gentle, carefree expression on her face makes it clear that sh" +
                        "e\'s fast asleep.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Even though I\'m sure it was an innocent mistake, I don\'t know how I feel abo" +
                        "ut this. It\'s not right. I have a partner.");
                // Set before the choice, so every later sit-down skips this scene whichever answer
                // is picked.
                steal = true;
                switch (menu("It\'s a harmless mistake", "Try to get up without waking her"))
                {
                    case 0:
                        _commands.GetLibrary<GuiLibrary>().ShowText("I guess I\'ll leave her be for now. It\'s not hurting anything.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Besides, she looks like of cute sleeping like that.");
                        // Letting her sleep adds to irene_sub. It lowers resolve only when
                        // irene_conf is above 5, for example 7 after Edgar's duty answer; at the
                        // starting 5, resolve is unchanged.
                        irene_sub++;
                        if ((irene_conf > 5))
                        {
                            resolve--;
                        }
                        _commands.GetLibrary<GuiLibrary>().ShowText("After a while, she starts to stir.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Mmm...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You make a good pillow, you know.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I hope I\'m more comfortable than the window.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("There must be a mark on my head from where it was pressing against the win" +
                                "dow, because she glances at my forehead and giggles.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m going to go stretch my legs.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("My neck and legs are really stiff. Just how long was I asleep? It feels like" +
                                " I was out for a while, but it\'s the same dull gray outside.");
                        goto SceneStart;
                    default:
                        // default handles the second option. Pulling away raises resolve while
                        // irene_conf is 5 or more, and the reply chosen next decides the net
                        // result.
                        _commands.GetLibrary<GuiLibrary>().ShowText("I carefully try to pull my arm away from her.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene\'s eyes slide open and she looks up at me.");
                        if ((irene_conf >= 5))
                        {
                            resolve++;
                        }
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Going somewhere?");
                        switch (menu("I need to use the bathroom.", "Your arm..."))
                        {
                            case 0:
                                // The bathroom excuse takes back the point just gained at the same
                                // threshold, so at irene_conf 5 the net change in resolve is 0.
                                if ((irene_conf >= 5))
                                {
                                    resolve--;
                                }
                                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Well, don\'t let me keep you.");
                                goto SceneStart;
                            default:
                                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Oh, sorry! Must\'ve happened when I fell asleep.");
                                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You make a good pillow, you know.");
                                // Mentioning the arm adds irene_sub and, above 5, another resolve
                                // point. At irene_conf 5 this path nets +1 resolve, and at 7 it
                                // nets +2.
                                if ((irene_conf > 5))
                                {
                                    resolve++;
                                }
                                irene_sub++;
                                goto SceneStart;
                        }
                }
            }
            // Each later sit-down comes here. irene_conf drops by 1 the first time only, because
            // wrong guards it.
            if ((wrong == false))
            {
                irene_conf--;
                wrong = true;
            }
            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Do you travel a lot?");
            // A short repeat visit that ends back in the aisle.
            imgtween(ref irene, irene_happy);
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Not really. I can\'t afford to. I do take the train out east a couple time" +
                    "s a year, though.");
            _commands.GetLibrary<GuiLibrary>().ShowText("...");
            _commands.GetLibrary<GuiLibrary>().ShowText("We continue making small talk for an hour or so, but we eventually lapse into" +
                    " silence.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Feeling restless, I decide to go elsewhere.");
            goto SceneStart;
        // Irene in the compartment, reached from her first visit and from 'Talk to Irene' while
        // she is on the other bed. The loop first offers 'Where are you headed?'. That answer sets
        // irene_aware and breaks out of the switch, so the next pass shows the fuller menu about
        // her mother.
        IreneAwareLounge:
            ;
            while (true)
            {
                // Once Gale has told her she can't keep running, each visit plays only this short
                // exchange and returns to the compartment menu, whose Irene option leads back
                // here.
                if ((asleep_touching == true))
                {
                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: How long is it to your stop?");
                    imgtween(ref irene, irene_happy);
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: I can hardly tell how long I\'ve been aboard, let alone what time it is.");
                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...But it feels like I should have arrived already. I wonder if the train h" +
                            "as been delayed...");
                    _commands.GetLibrary<GuiLibrary>().ShowText("She\'s right. Something is definitely weird about this train. No matter how long " +
                            "I wait, it never feels like I\'m getting any closer to my destination.");
                    goto Compartment;
                }
                _commands.GetLibrary<GuiLibrary>().ShowText("What should I say to her?");
                // In the fuller menu, option 1 leads to the conversation about her mother and
                // option 2 to the blanket scene. Both can come back to this loop through continue.
                if (irene_aware)
                {
                    switch (menu("I\'ll see you around", "What happened between you and your mother?", "Why are" +
                                " you in here?"))
                    {
                        case 0:
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You know where to find me.");
                            goto SceneStart;
                        case 1:
                            imgtween(ref irene, irene_evasive);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: My mother and I don\'t exactly get along.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: When I was growing up, she was more concerned with feeding her addictio" +
                                    "n than feeding me.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: As soon as I turned 18, I bolted and I promised myself I\'d never look " +
                                    "back.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But you changed your mind?");
                            imgtween(ref irene, irene_angry);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Well, circumstances are different now.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Her bad habits have finally caught up to her. She can\'t even take care " +
                                    "of herself anymore.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Now she\'s locked up in a hospital, waiting to die.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Her voice sounds angry, but the underlying pain behind her words is palpable.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("As hard as she tries to make it sound like she doesn\'t care, I\'m not fooled.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: I don\'t owe her a damned thing. She never cared for me, so why should " +
                                    "I care for her?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But you\'re still going to see her, aren\'t you?");
                            imgtween(ref irene, irene_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: I don\'t think I could live with myself if I didn\'t go to see her again " +
                                    "before she died.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: But at the same time, I don\'t want to see her. I don\'t want to talk to" +
                                    " her. I hate her and I\'ll never forgive her.");
                            imgtween(ref irene, irene_angry);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Why are we talking about this again? Can\'t you see I\'m trying to forg" +
                                    "et about it?");
                            // The third reply, 'Why are you in here?', is offered only until the
                            // blanket scene has been opened once, from either of the two places it
                            // can start.
                            Int32 reply;
                            if ((irene_aware_ask == false))
                            {
                                reply = menu("Sorry. It\'s none of my business.", "You can\'t keep running away.", "Why are" +
                                        " you in here?");
                            }
                            else
                            {
                                reply = menu("Sorry. It\'s none of my business.", "You can\'t keep running away.");
                            }
                            switch (reply)
                            {
                                case 0:
                                    imgtween(ref irene, irene_stare);
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You\'re damned right it\'s not.");
                                    imgtween(ref irene, irene_happy);
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Now, let\'s talk about something else!");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("...");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Maybe she\'s right.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("There\'s no use worrying about our problems now. As long as we\'re here, we" +
                                            " don\'t have to worry about anything.");
                                    // Dropping the subject lowers resolve and irene_happ and
                                    // raises irene_sub, and then the loop asks again. This is the
                                    // main way resolve falls toward the early ending below 4.
                                    resolve--;
                                    irene_happ--;
                                    irene_sub++;
                                    continue;
                                case 1:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: You have to make a decision sooner or later. You\'re just prolonging " +
                                            "your suffering by running away.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("...Maybe I should take my own advice.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("As long as I put off deciding, I can keep drifting along. But as long as " +
                                            "I remain drifting, then I can never move forward.");
                                    imgtween(ref irene, irene_evasive);
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...You\'re right.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: I have to make up my mind eventually. I can\'t stay on this train f" +
                                            "orever.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("I decide to leave her be for now. It seems like she has a lot to think ab" +
                                            "out.");
                                    // This is the only place asleep_touching is set. It changes
                                    // the aisle and compartment menus and unlocks the emergency
                                    // brake by itself. From the starting 5, irene_happ becomes 6
                                    // here, which is enough for Irene to join at the exit.
                                    asleep_touching = true;
                                    resolve++;
                                    irene_happ++;
                                    goto SceneStart;
                                case 2:
                                    // The same blanket conversation as the 'Why are you in here?'
                                    // option in the outer menu. Setting irene_aware_ask removes
                                    // this reply from later menus.
                                    irene_aware_ask = true;
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Isn\'t it obvious? It\'s boring out there and I wanted company.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene shivers and folds her arms.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: It\'s kind of cold in here, isn\'t it? Why don\'t we stop sitting on " +
                                            "the blanket and warm up a bit?");
                                    switch (menu("Now that you mention it...", "I feel fine."))
                                    {
                                        case 0:
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: That\'s the spirit!");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("I pull the blanket back and climb under it. Irene draws up near and leans " +
                                                    "against me under the blanket.");
                                            // Accepting adds to irene_sub. Whether resolve falls
                                            // or rises depends on whether irene_conf is above 5.
                                            irene_sub++;
                                            if ((irene_conf > 5))
                                            {
                                                resolve--;
                                            }
                                            else
                                            {
                                                resolve++;
                                            }
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You know what else is nice about trains?");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You\'re surrounded by strangers who you\'ll never see again. You\'re tot" +
                                                    "ally anonymous and you can do whatever you want without worrying about the conseque" +
                                                    "nces.");
                                            switch (menu("You\'re right.", "That\'s not true!"))
                                            {
                                                case 0:
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Of course I am.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: So, let\'s stop worrying about things that don\'t matter.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("She places her hand over mine and closes the distance between us.");
                                                    // Agreeing ends the story through Lounge4, the
                                                    // ending in which Gale gives in; it never returns to
                                                    // a menu.
                                                    imgtween(ref irene, irene_intimate);
                                                    goto Lounge4;
                                                default:
                                                    // Disagreeing raises irene_conf first, so from the
                                                    // starting 5 it becomes 6 and the check below
                                                    // already adds a resolve point.
                                                    irene_conf++;
                                                    if ((irene_conf > 5))
                                                    {
                                                        resolve++;
                                                    }
                                                    irene_happ++;
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: No matter who might know what you\'ve done, you\'ve always got to conside" +
                                                            "r the consequences.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: But if no one knows what you\'ve done, then it doesn\'t matter what happ" +
                                                            "ened as long as no one\'s hurt.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: If I kissed you right now, then the only people in the world who would k" +
                                                            "now it are right here in this room.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Your pretty partner would never know the difference. It\'s totally harmle" +
                                                            "ss.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But I would know.");
                                                    imgtween(ref irene, irene_angry);
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: If you hurt your loved one by running your mouth, then you would only have" +
                                                            " yourself to blame.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But I have a responsibility to be honest.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I...");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I wouldn\'t betray that trust.");
                                                    imgtween(ref irene, irene_stare);
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: And what if you found out that they had betrayed your trust?");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: What if they were fooling around behind your back? What if they were never" +
                                                            " worth trusting in the first place?");
                                                    // Both answers raise resolve and irene_happ and
                                                    // return to the menu. They differ in moving
                                                    // irene_conf up or down by one, which changes the
                                                    // direction of later resolve checks.
                                                    switch (menu("I would still be loyal.", "Then they get what they deserve."))
                                                    {
                                                        case 0:
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Even still, it doesn\'t help anyone to retaliate.");
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Sometimes, people make mistakes. And sometimes they\'ll never apologize or" +
                                                                    " admit to it. But two wrongs don\'t make a right.");
                                                            imgtween(ref irene, irene_evasive);
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Yeah... Maybe you\'re right.");
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Sorry, I kind of flew off the handle there.");
                                                            imgtween(ref irene, irene_happy);
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You\'re a good person, you know that?");
                                                            irene_sub++;
                                                            resolve++;
                                                            irene_happ++;
                                                            irene_conf++;
                                                            loyalty++;
                                                            continue;
                                                        default:
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Someone who ignores their responsibility toward others loses the right to" +
                                                                    " complain when others do the same to them.");
                                                            imgtween(ref irene, irene_evasive);
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Yeah... Maybe you\'re right.");
                                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Sorry, I kind of flew off the handle there.");
                                                            resolve++;
                                                            irene_happ++;
                                                            irene_conf--;
                                                            loyalty--;
                                                            continue;
                                                    }
                                            }
                                        // Turning down the blanket raises irene_conf first; from 5
                                        // it becomes 6, so resolve rises. Resolve falls only if
                                        // irene_conf started below 5, for example 3 after the 'own
                                        // mind' advice to Edgar, which becomes 4 here.
                                        case 1:
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Oh, you\'re such a killjoy!");
                                            irene_conf++;
                                            if ((irene_conf > 5))
                                            {
                                                resolve++;
                                                continue;
                                            }
                                            resolve--;
                                            continue;
                                        default:
                                            continue;
                                    }
                                default:
                                    continue;
                            }
                        // Entered directly from the outer menu. The same three levels of choice as
                        // above follow, with the same effects on the counters.
                        case 2:
                            irene_aware_ask = true;
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Isn\'t it obvious? It\'s boring out there and I wanted company.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene shivers and folds her arms.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: It\'s kind of cold in here, isn\'t it? Why don\'t we stop sitting on " +
                                    "the blanket and warm up a bit?");
                            switch (menu("Now that you mention it...", "I feel fine."))
                            {
                                case 0:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: That\'s the spirit!");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("I pull the blanket back and climb under it. Irene draws up near and leans " +
                                            "against me under the blanket.");
                                    irene_sub++;
                                    if ((irene_conf > 5))
                                    {
                                        resolve--;
                                    }
                                    else
                                    {
                                        resolve++;
                                    }
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You know what else is nice about trains?");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You\'re surrounded by strangers who you\'ll never see again. You\'re tot" +
                                            "ally anonymous and you can do whatever you want without worrying about the conseque" +
                                            "nces.");
                                    switch (menu("You\'re right.", "That\'s not true!"))
                                    {
                                        case 0:
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Of course I am.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: So, let\'s stop worrying about things that don\'t matter.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("She places her hand over mine and closes the distance between us.");
                                            imgtween(ref irene, irene_intimate);
                                            goto Lounge4;
                                        default:
                                            irene_conf++;
                                            if ((irene_conf > 5))
                                            {
                                                resolve++;
                                            }
                                            irene_happ++;
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: No matter who might know what you\'ve done, you\'ve always got to conside" +
                                                    "r the consequences.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: But if no one knows what you\'ve done, then it doesn\'t matter what happ" +
                                                    "ened as long as no one\'s hurt.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: If I kissed you right now, then the only people in the world who would k" +
                                                    "now it are right here in this room.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Your pretty partner would never know the difference. It\'s totally harmle" +
                                                    "ss.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But I would know.");
                                            imgtween(ref irene, irene_angry);
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: If you hurt your loved one by running your mouth, then you would only have" +
                                                    " yourself to blame.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But I have a responsibility to be honest.");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I...");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I wouldn\'t betray that trust.");
                                            imgtween(ref irene, irene_stare);
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: And what if you found out that they had betrayed your trust?");
                                            _commands.GetLibrary<GuiLibrary>().ShowText("Irene: What if they were fooling around behind your back? What if they were never" +
                                                    " worth trusting in the first place?");
                                            switch (menu("I would still be loyal.", "Then they get what they deserve."))
                                            {
                                                case 0:
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Even still, it doesn\'t help anyone to retaliate.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Sometimes, people make mistakes. And sometimes they\'ll never apologize or" +
                                                            " admit to it. But two wrongs don\'t make a right.");
                                                    imgtween(ref irene, irene_evasive);
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Yeah... Maybe you\'re right.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Sorry, I kind of flew off the handle there.");
                                                    imgtween(ref irene, irene_happy);
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You\'re a good person, you know that?");
                                                    irene_sub++;
                                                    resolve++;
                                                    irene_happ++;
                                                    irene_conf++;
                                                    loyalty++;
                                                    continue;
                                                default:
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Someone who ignores their responsibility toward others loses the right to" +
                                                            " complain when others do the same to them.");
                                                    imgtween(ref irene, irene_evasive);
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: ...");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Yeah... Maybe you\'re right.");
                                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Sorry, I kind of flew off the handle there.");
                                                    resolve++;
                                                    irene_happ++;
                                                    irene_conf--;
                                                    loyalty--;
                                                    continue;
                                            }
                                    }
                                case 1:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Oh, you\'re such a killjoy!");
                                    irene_conf++;
                                    if ((irene_conf > 5))
                                    {
                                        resolve++;
                                        continue;
                                    }
                                    resolve--;
                                    continue;
                                default:
                                    continue;
                            }
                        default:
                            continue;
                    }
                }
                // The menu shown until irene_aware is set.
                switch (menu("I\'ll see you around.", "Where are you headed?"))
                {
                    case 0:
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You know where to find me.");
                        goto SceneStart;
                    case 1:
                        imgtween(ref irene, irene_evasive);
                        // Set before the text, so the break below runs the loop again with the
                        // fuller menu.
                        irene_aware = true;
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Nowhere important.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I told you where I\'m going. Fair is fair, right?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene sighs and shifts about uncomfortably.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Okay, okay. I\'m going to visit my mother.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: You were doing a pretty good job of dodging the question if that\'s all th" +
                                "ere is to it.");
                        imgtween(ref irene, irene_angry);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Look, it\'s none of your business, okay? My mother and I don\'t really get" +
                                " along.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("The sudden change in her demeaner throws me off. I feel like I\'ve accidentall" +
                                "y ventured into a sensitive topic. She\'s clearly not comfortable talking a" +
                                "bout it.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: What about you?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Huh?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You seem awfully gloomy for someone going to visit their partner.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: No, I\'m not gloomy at all...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: It\'s just been a long time since we\'ve seen each other. That\'s all.");
                        imgtween(ref irene, irene_evasive);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: I don\'t understand how you people do it.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Do what?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Long distance relationships. What\'s the point if you can\'t be with each " +
                                "other?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: We don\'t have to be next to each other to be with each other.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: How can you spend your whole life alone and miserable, just so that you " +
                                "can have a few days of happiness once or twice a year? It doesn\'t make sens" +
                                "e.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...Maybe it doesn\'t make sense. But I\'m happy nonetheless.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: It sounds like self-punishment to me. You should live your life to the fu" +
                                "llest every day, or else it\'s just a waste.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Does that mean you\'re not in a relationship?");
                        imgtween(ref irene, irene_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Of course not! Why would I want to anchor myself down like that? It\'s mo" +
                                "re fun to live each day like a new adventure.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Irene: You never know who or what you might find.");
                        // break leaves only the switch. The while loop repeats, and this time it
                        // takes the irene_aware branch.
                        break;
                    default:
                        continue;
                }
            }
        // The conversation with Edgar. Asking 'Where are you headed?' sets met_edgar_calm, which
        // unlocks the trial question. The menu numbering differs between the two states, so each
        // state has its own switch.
        EdgarChat:
            ;
            while (true)
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("What should I say to him?");
                if (met_edgar_calm)
                {
                    switch (menu("Do you have the time?", "What\'s the trial about?", "Where are you" +
                                " headed?", "I\'ll see you around."))
                    {
                        case 0:
                            // If edgar already refers to the happy pose, imgtween would fade the
                            // same image out and back in. fade_in is used on its own to show it
                            // again, for example after scene has faded every image on entering the
                            // lounge.
                            if ((edgar != edgar_happy))
                            {
                                imgtween(ref edgar, edgar_happy);
                            }
                            else
                            {
                                fade_in(edgar_happy);
                                edgar = edgar_happy;
                            }
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah, let\'s see here.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: ...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: The hell? Seems like my watch stopped.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: How long have you been on the train?");
                            imgtween(ref edgar, edgar_kitty);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Ehh, it\'s been a while. I lost track of time while I was reading.");
                            imgtween(ref edgar, edgar_happy);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Isn\'t there a clock somewhere?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I haven\'t been able to find one. I just want to know how long it\'ll be" +
                                    " before I can get off.");
                            _commands.GetLibrary<GuiLibrary>().ShowText(@"Why does no one have the time? I'm starting to get the feeling that something weird is going on.");
                            continue;
                        case 1:
                            imgtween(ref edgar, edgar_evasive);
                            _commands.GetLibrary<GuiLibrary>().ShowText("He sighs and takes a drink from his mug of coffee.");
                            imgtween(ref edgar, edgar_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Old pal of mine got wrapped up in some ugly business. Owed some folks a lot " +
                                    "of money.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: The short of it is that they kept pushing him and he kept pushing back. One " +
                                    "of them was bound to snap eventually.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: He gunned the lot of them down and tried to ditch town.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m sorry to hear that.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: It sounds like a pretty cut-and-dry case, though. He did it, didn\'t he?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: It isn\'t ever cut-and-dry. It\'s my job to make sure of it.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: There\'s some circumstantial evidence that could get him off on a technicali" +
                                    "ty, but... Ah, what the hell does it matter?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: You know he did it, but you\'re still going to try to get him off?");
                            imgtween(ref edgar, edgar_angry);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Do you think I have a choice? That\'s what my job is all about.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Even if my client tells me with a straight face that he drowned his kids" +
                                    " in a bathtub, I have to fight as hard as I can in front of a courtroom to" +
                                    " try to prove him innocent.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: It\'s my job to try to keep those freaks on the street and out of prison.");
                            imgtween(ref edgar, edgar_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: ...Not to mention, I owe the guy.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: We\'ve been friends since grade school, and he\'s saved my ass more times" +
                                    " than I can count. Turning my back on him now would be a shitty way to repay" +
                                    " him.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I can\'t say no.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: But if you do it, you\'d be letting a killer run free.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: It\'d be better if that bastard never would have called me. If I never kne" +
                                    "w about it, then I wouldn\'t be stuck like this.");
                            // Each answer settles the matter and sends Gale back to the lounge.
                            // Each also changes edgar_happ, so Edgar refuses to talk afterwards.
                            switch (menu("It\'s your duty to see that justice is done.", "Do what you want," +
                                        " not what you think you must.", "That must be hard."))
                            {
                                case 0:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Whether he\'s your friend or not, isn\'t it your job to do the right thing?");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I can\'t turn my back on a friend who needs my help. Especially not him.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: He might be grateful for your help, but would you be able to forgive yoursel" +
                                            "f for letting him get away with it?");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: ...");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah... You\'re probably right.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I\'ve let enough crooks run free already. I don\'t need another one on my" +
                                            " conscience, friend or not.");
                                    // Worked case from the start values: resolve becomes 7,
                                    // edgar_happ becomes 7, so Edgar will join at the exit, and
                                    // irene_conf becomes 7, so later acceptances of Irene's
                                    // advances lower resolve. edgar_decided is not set here, so
                                    // the brake needs resolve above 7 or one of the other flags.
                                    resolve += 2;
                                    edgar_happ += 2;
                                    irene_conf += 2;
                                    duty += 2;
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why don\'t you leave me be for a bit? I need some time to think.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You should do the same.");
                                    goto Lounge;
                                case 1:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Gale: You might have an obligation, but you\'re not a slave to it. You\'re a h" +
                                            "uman being. Make up your own mind.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: ...");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah... You\'re probably right.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Maybe I\'m in the wrong line of work after all.");
                                    // resolve and edgar_happ rise as in the answer above, but
                                    // irene_conf falls to 3 from the start value, so later
                                    // acceptances of Irene's advances raise resolve. edgar_decided
                                    // unlocks the brake directly.
                                    resolve += 2;
                                    edgar_happ += 2;
                                    irene_conf -= 2;
                                    duty -= 2;
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why don\'t you leave me be for a bit? I need some time to think.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You should do the same.");
                                    edgar_decided = true;
                                    goto Lounge;
                                case 2:
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah... I suppose I\'ll figure something out.");
                                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why don\'t you get going? I want to finish reading this before my stop." +
                                            "");
                                    // Sympathy unlocks the brake through edgar_decided, but
                                    // edgar_happ falls to 4, so Edgar stays behind at the exit.
                                    edgar_decided = true;
                                    resolve--;
                                    edgar_happ--;
                                    goto Lounge;
                                default:
                                    continue;
                            }
                        case 2:
                            // Set at the start of the branch, so the trial question is offered as
                            // soon as this talk ends.
                            met_edgar_calm = true;
                            imgtween(ref edgar, edgar_happy);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Eh. I\'m on a trip for work.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: What do you do for a living?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I\'m a defense attorney. It\'s my job to fight for everyone, the innocen" +
                                    "t and the sickos alike.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: So you\'re going to meet with your client?");
                            imgtween(ref edgar, edgar_evasive);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Something like that.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("I get the feeling that it\'s not something he wants to talk about. It must be " +
                                    "a rough case.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: How about you? Where are you going? Seeing your family for the holidays?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Not exactly. I\'m going to visit someone special.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why the long face?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Pardon?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: If you were going to meet someone you care about, then I\'d expect you to " +
                                    "be a little more excited.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I am excited...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You look like someone going to a funeral. You didn\'t kill anyone, did you?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Wha--?! Of course not!");
                            imgtween(ref edgar, edgar_happy);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Hahahah! You\'re an easy mark.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Tell me something.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: If this person is so special to you, then why do you live so far apart?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: That\'s the way it worked out. I can\'t really help it.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Well, actually...");
                            imgtween(ref edgar, edgar_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah? Don\'t keep me in suspense.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: My circumstances might be about to change.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I think that while I\'m visiting, I\'m going to be proposed to.");
                            imgtween(ref edgar, edgar_happy);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Well, that solves that problem. You two are going to be moving in togeth" +
                                    "er, I take it?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...");
                            imgtween(ref edgar, edgar_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Eh? Why the long face?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...The truth is, I\'m still not sure how I\'m going to answer.");
                            imgtween(ref edgar, edgar_angry);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why the hell not? Weren\'t you the one who was just whining about how far " +
                                    "apart you live?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: If we get married, then I\'ll have to move across the country and leave " +
                                    "behind my job, my friends, and my family.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...I don\'t think I\'m ready to settle down. What happens if it doesn\'t w" +
                                    "ork out?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Then say that! How can you expect your relationship to work out if you " +
                                    "don\'t communicate with each other?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m afraid of what will happen if I say no...");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: We were both really excited about it. I don\'t want to be a disappointment" +
                                    ".");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...But more than that, I\'m afraid that if I hesitate, then it\'ll ruin wh" +
                                    "at we have.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m happy the way things are now, but no matter how I answer, it\'s all going" +
                                    " to change.");
                            imgtween(ref edgar, edgar_concerned);
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Sometimes, you\'ve just got to make hard choices.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You can\'t stay indecisive forever. The longer you wait, the harder the ch" +
                                    "oice will be to make.");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: What should I say?");
                            _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You know I can\'t answer that for you. Do some thinking and you\'ll find t" +
                                    "he right choice for you.");
                            continue;
                        // break leaves the switch and runs the farewell that follows it.
                        case 3:
                            break;
                        default:
                            goto Lounge4;
                    }
                    // The farewell for both menus: the happy pose is shown before Gale returns to
                    // the lounge, where scene fades it out again.
                    imgtween(ref edgar, edgar_happy);
                    _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Don\'t get lost.");
                    goto Lounge;
                }
                // The menu before met_edgar_calm is set: index 1 has Edgar say where he is headed
                // and unlocks the trial question, and index 2 leaves.
                switch (menu("Do you have the time?", "Where are you headed?", "I\'ll see you around."))
                {
                    case 0:
                        if ((edgar != edgar_happy))
                        {
                            imgtween(ref edgar, edgar_happy);
                        }
                        else
                        {
                            fade_in(edgar_happy);
                            edgar = edgar_happy;
                        }
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah, let\'s see here.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: ...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: The hell? Seems like my watch stopped.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: How long have you been on the train?");
                        imgtween(ref edgar, edgar_kitty);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Ehh, it\'s been a while. I lost track of time while I was reading.");
                        imgtween(ref edgar, edgar_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Isn\'t there a clock somewhere?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I haven\'t been able to find one. I just want to know how long it\'ll be" +
                                " before I can get off.");
                        _commands.GetLibrary<GuiLibrary>().ShowText(@"Why does no one have the time? I'm starting to get the feeling that something weird is going on.");
                        continue;
                    case 1:
                        met_edgar_calm = true;
                        imgtween(ref edgar, edgar_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Eh. I\'m on a trip for work.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: What do you do for a living?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I\'m a defense attorney. It\'s my job to fight for everyone, the innocent and" +
                                " the sickos alike.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: So you\'re going to meet with your client?");
                        imgtween(ref edgar, edgar_evasive);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Something like that.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("I get the feeling that it\'s not something he wants to talk about. It must be a roug" +
                                "h case.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: How about you? Where are you going? Seeing your family for the holidays?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Not exactly. I\'m going to visit someone special.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why the long face?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Pardon?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: If you were going to meet someone you care about, then I\'d expect you to be a" +
                                " little more excited.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I am excited...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You look like someone going to a funeral. You didn\'t kill anyone, did you?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Wha--?! Of course not!");
                        imgtween(ref edgar, edgar_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Hahahah! You\'re an easy mark.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Tell me something.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: If this person is so special to you, then why do you live so far apart?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: That\'s the way it worked out. I can\'t really help it.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Well, actually...");
                        imgtween(ref edgar, edgar_concerned);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Yeah? Don\'t keep me in suspense.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: My circumstances might be about to change.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I think that while I\'m visiting, I\'m going to be proposed to.");
                        imgtween(ref edgar, edgar_happy);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Well, that solves that problem. You two are going to be moving in together," +
                                " I take it?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...");
                        imgtween(ref edgar, edgar_concerned);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Eh? Why the long face?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...The truth is, I\'m still not sure how I\'m going to answer.");
                        imgtween(ref edgar, edgar_angry);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Why the hell not? Weren\'t you the one who was just whining about how far apa" +
                                "rt you live?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: If we get married, then I\'ll have to move across the country and leave be" +
                                "hind my job, my friends, and my family.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...I don\'t think I\'m ready to settle down. What happens if it doesn\'t work" +
                                " out?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Then say that! How can you expect your relationship to work out if you do" +
                                "n\'t communicate with each other?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m afraid of what will happen if I say no...");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: We were both really excited about it. I don\'t want to be a disappointment." +
                                "");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: ...But more than that, I\'m afraid that if I hesitate, then it\'ll ruin what " +
                                "we have.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: I\'m happy the way things are now, but no matter how I answer, it\'s all goin" +
                                "g to change.");
                        imgtween(ref edgar, edgar_concerned);
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Sometimes, you\'ve just got to make hard choices.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You can\'t stay indecisive forever. The longer you wait, the harder the choi" +
                                "ce will be to make.");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Gale: What should I say?");
                        _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: You know I can\'t answer that for you. Do some thinking and you\'ll find the" +
                                " right choice for you.");
                        continue;
                    case 2:
                        break;
                    default:
                        goto Lounge4;
                }
                imgtween(ref edgar, edgar_happy);
                _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Don\'t get lost.");
                goto Lounge;
            }

        // The ending in which Gale gives in to Irene: the music fades, the screen goes black, the
        // intro track comes back and the credits follow.
        Lounge4:
            ;
            fade_out_music(1);
            _commands.GetLibrary<GuiLibrary>().ShowText("She\'s right.");
            _commands.GetLibrary<GuiLibrary>().ShowText("There\'s no use worrying about anything now.");
            _commands.GetLibrary<GuiLibrary>().ShowText("I don\'t have to decide anything until the train comes to a stop.");
            _commands.GetLibrary<GuiLibrary>().ShowText("So, until then...");
            scene(bg_black);
            music("intro");
            goto TheEnd;
        // The exit at the end of the lounge car. The emergency brake is offered once resolve is
        // above 7 or one of the listed flags is set. Otherwise the only option leads back to the
        // lounge.
        AntechamberExit:
            ;
            scene(bg_train_exit);
            _commands.GetLibrary<GuiLibrary>().ShowText("This is where I\'ll be disembarking when the train pulls into my station, but we\'re not there yet. There\'s also an emergency brake next to the door.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Currently: Exit");
            // Worked case: resolve 5 plus Edgar's duty answer gives 7, which is not above 7, so
            // with no flag set the brake stays locked. One more resolve gain unlocks it, for
            // example refusing the blanket while irene_conf is 7, which makes irene_conf 8 and
            // resolve 8.
            if (((resolve > 7) 
                        || (gave_into_temptation 
                        || (asleep_touching 
                        || edgar_decided))))
            {
                // Only the 'go back' index has a case. Choosing the brake leaves the switch and
                // continues into the ending below.
                switch (menu("Go back to the lounge", "Pull the emergency break"))
                {
                    case 0:
                        goto Lounge;
                }
            }
            else
            {
                // The single-option menu still waits for the pick. Its return value is not needed
                // because there is only one destination.
                menu("Go back to the lounge");
                goto Lounge;
            }
            // The brake ending: the brake sound plays, the escape track starts, and each companion
            // appears only if that character's happiness counter ended above 5.
            sound("brake");
            fade_out_music(1);
            _commands.GetLibrary<GuiLibrary>().ShowText("...");
            _commands.GetLibrary<GuiLibrary>().ShowText("I\'ve waited in indecison for long enough.");
            _commands.GetLibrary<GuiLibrary>().ShowText("As long as I continue to fight off responsibility and try to run from my problems, I\'ll stay here, frozen in time, unable to ever move forward with my life.");
            _commands.GetLibrary<GuiLibrary>().ShowText("That\'s right.");
            music("escape");
            _commands.GetLibrary<GuiLibrary>().ShowText("This train will continue to hurtle on through the snow for all eternity, moving faster than I can imagine but never moving one centimeter closer to my destination.");
            _commands.GetLibrary<GuiLibrary>().ShowText("The only one who can take me there is me.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Without another moment of hesitation, I pull the emergency brake and the train starts to come screeching to a stop.");
            // irene_happ above 5 needs a net gain, such as telling her she can't keep running,
            // which gives 6. Dropping the subject twice would leave it at 3.
            if ((irene_happ > 5))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("No doubt hearing the commotion, Irene runs in from the car over.");
                fade_in(irene_concerned);
                // irene is set by hand because fade_in, unlike imgtween, does not update it. The
                // fade_out below depends on it pointing at this pose.
                irene = irene_concerned;
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Are we finally here?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Sorry, but I\'ve had enough waiting around. I could get there faster by walking.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: It\'s going to be damned cold out there. But you can count me in. I could stand to stretch my legs.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: So, you\'ve made up your mind?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Irene: Yeah. It\'s going to suck, but I know what I\'ve gotta do.");
                fade_out(irene);
            }
            // edgar_happ above 5 comes from either of the first two trial answers, which give 7.
            // 'That must be hard' leaves 4, and Edgar stays behind.
            if ((edgar_happ > 5))
            {
                _commands.GetLibrary<GuiLibrary>().ShowText("Soon enough, Edgar throws down his newspaper and hurries over.");
                fade_in(edgar_concerned);
                // Set by hand for the same reason as irene above, so that the imgtween and
                // fade_out calls that follow target the pose on screen.
                edgar = edgar_concerned;
                _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: What\'s going on? We\'re not there yet, are we?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: At this rate, I don\'t think we\'ll ever get there. Sorry, but I\'m done sitting around.");
                imgtween(ref edgar, edgar_happy);
                _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Hahah! That\'s the spirit.");
                _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: I guess that means you made up your mind, eh?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Yeah, and I can\'t wait any longer. How about you? Are you coming, too?");
                _commands.GetLibrary<GuiLibrary>().ShowText("Edgar: Ah, hell. Might as well. Ain\'t doing nobody a lick of good while I\'m here.");
                fade_out(edgar);
            }
            _commands.GetLibrary<GuiLibrary>().ShowText("At last, the train comes to a stop.");
            _commands.GetLibrary<GuiLibrary>().ShowText("My eager hands throw the door open, exposing me to the cold winter wind.");
            // The end-of-train view; this is the only place bg_train_end is used.
            scene(bg_train_end);
            _commands.GetLibrary<GuiLibrary>().ShowText("I can\'t see more than a few feet in front of me and the snow is coming down harder than ever, but I\'ve made up my mind.");
            _commands.GetLibrary<GuiLibrary>().ShowText("Gale: Well, let\'s get on with it...");
            _commands.GetLibrary<GuiLibrary>().ShowText("I jump down from the train and I sink into the snow up to my knees. Without wasting a minute, I run off into the snowy horizon.");
            // The black screen before the credits, which this path reaches by falling through.
            scene(bg_black);
        // Credits shared by every ending: the early resolve ending and Lounge4 jump here, and the
        // brake ending falls through.
        TheEnd:
            ;
            _commands.GetLibrary<GuiLibrary>().ShowText("The Vestibule");
            _commands.GetLibrary<GuiLibrary>().ShowText("A microgame by Robin Hale and Sam Ortega");
            _commands.GetLibrary<GuiLibrary>().ShowText("Music: Mika Sato");
            _commands.GetLibrary<GuiLibrary>().ShowText("Art: Robin Hale");
            _commands.GetLibrary<GuiLibrary>().ShowText("Story: Sam Ortega");
            _commands.GetLibrary<GuiLibrary>().ShowText("Engine programming: Sam Ortega, Jordan Lee");
            _commands.GetLibrary<GuiLibrary>().ShowText("Thanks for playing!");
            while (true)
            {
            }
        }
    }
}
