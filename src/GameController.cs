/*
 * Runs one puzzle level: it loads a stage through GridParser, builds playable cells and matching
 * solution cells as children of its own transform, and places cube blocks that slide in a
 * direction through movePiece, painting every cell they pass with their own material. After each
 * move, increaseTurnsElapsed repaints the passed cells, saves a GridHistory copy, updates the turn
 * counters and buttons, and checks for a win or game over, writing score and gold through
 * SaveLoad. Undo pops the last record to restore the cube's position and the cell materials, and
 * Hint plays the stored solution steps for gold. The turn_running flag is shared state that holds
 * off Undo, Hint and the board wobble while a level loads or a hint move is under way.
 * GameProperties holds static level settings, and GridHistory is the per-move record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class GameController : MonoBehaviour {

    public float block_height = .1f;
    /// <summary>
    /// Prefabs are cloned for each level: grid_block_asset for playable cells, grid_sol_block_asset
    /// for the target colours and squared_block_asset for cubes. The other objects are UI, whose
    /// children are found by name (Number, Text, Gold, Silver, Message).
    /// </summary>
    public GameObject grid_block_asset,
                        grid_sol_block_asset,
                        squared_block_asset,
                        finish,
                        tutorial_screen,
                        reset_button,
                        undo_button,
                        hint_button,
                        level_display,
                        best_score,
                        turns_to_star,
                        gold_count,
                        no_coins;
   

    /// <summary>
    /// setColorBlock picks one of these. isGameWon compares only the first character of material
    /// names, so two materials whose names start with the same letter count as the same colour.
    /// </summary>
    public Material red_material,
                    green_material,
                    blue_material,
                    white_material,
                    yellow_material,
                    purple_material;

    // private variables
    private GridParser parser;
    private GameController gameController;
    /// <summary>
    /// Indexed [i, j], where i runs over parser.x_size and maps to local z as horizontal_offset -
    /// i, and j runs over parser.y_size and maps to local x as j - vertical_offset.
    /// </summary>
    private GameObject[,] grid_blocks,
                        grid_sol_blocks;
    /// <summary>
    /// Holds only the static layout from the stage file: true where the parser marks a cell. Cubes
    /// are not stored here; movePiece blocks their cells in a copy.
    /// </summary>
    private bool[,] grid_blocks_occupation;
    /// <summary>
    /// Cube objects in the order of the Cube entries in parser.list_cubes. Hint solution steps
    /// index this list by block_id.
    /// </summary>
    private List<GameObject> list;
    /// <summary>
    /// Saved record of the current stage, stored under parser.hash. Its int_values["H"] holds how
    /// many hints have been bought for the stage.
    /// </summary>
    private LevelScoreFieldV2 score;
    public Text turns_elapsed_value;
    /// <summary>
    /// Set when a hint move is issued, so that the next increaseTurnsElapsed keeps Undo disabled
    /// and then clears the flag.
    /// </summary>
    private bool hint_bought = false;
    /// <summary>
    /// Number of solution steps bought. The price of the next one is hint_cost + hint_count *
    /// hint_increment, so with the defaults the third hint (hint_count 2) costs 5 + 2 * 5 = 15.
    /// </summary>
    private int hint_count = 0;

    // some game properties

    // Changes the direction in which the block moves
    public float direction = .02f;
    /// <summary>
    /// undo_cost is charged only when the undo button is not in its free state.
    /// </summary>
    public int  max_undo = 1,
                    undo_cost = 1;
    public int hint_cost = 5, 
                    hint_increment = 5;
    /// <summary>
    /// Paid the first time a stage reaches the gold rating, and doubled when the saved meta
    /// bool_values contain "IAP_TEST".
    /// </summary>
    public int win_gold = 10;

    int class_level;
    /// <summary>
    /// Level number within GameProperties.class_level. It starts at min_level and loadNext
    /// increments it.
    /// </summary>
    int level;
    /// <summary>
    /// turns_left_to_star starts at nr_turns and drops by one per move, and the gold rating needs
    /// it to be 0 or more. Game over comes when turns_elapsed reaches nr_turns + parser.tolerance.
    /// </summary>
    int turns_left_to_star= 0, 
        turns_elapsed = 0,
        nr_turns;
   
    /// <summary>
    /// Record of the move being made. movePiece replaces it whenever a direction is given, even for
    /// a check-only call, and increaseTurnsElapsed stores a copy in history.
    /// </summary>
    GridHistory last = new GridHistory();
    List<GridHistory> history;
    /// <summary>
    /// True from the start of loadLevel until the level is built, and from the moment a hint move
    /// is issued. Hint does not clear it, while setTurnRunning lets other components change it.
    /// </summary>
    bool turn_running = false;

    public bool isTurnRunning()
    {
        return turn_running;
    }

    public void setTurnRunning(bool state)
    {
        turn_running = state;
    }

    // the level to load on level finished
    bool is_next_exit = false;

    // Use this for initialization
    void Start() {

        // Level selection comes from the static GameProperties values, so they must be set before
        // this scene starts.
        level = GameProperties.min_level;

        best_score.transform.FindChild("Gold").gameObject.SetActive(false);
        best_score.transform.FindChild("Silver").gameObject.SetActive(false);

        reset_button.GetComponent<Button>().interactable = false;

        undo_button.GetComponent<UndoButton>().updateCostValue(undo_cost);

        // hint_count is still 0 here, so the button shows plain hint_cost. loadLevel updates it
        // once the saved hint count is read.
        hint_button.GetComponent<HintButton>().updateCostValue(hint_cost + hint_count * hint_increment);

        // Both must exist before loadLevel, which fills the parser and relies on history for undo.
        parser = new GridParser();
        history = new List<GridHistory>();

        level_display.transform.FindChild("Number").GetComponent<Text>().text = string.Empty;

        loadLevel();
    }

    // Update is called every frame
    void Update() {

        // Rotate the current level base
        if (direction != 0 && !turn_running)
        {
            // The board wobbles back and forth, and the direction flips once the z tilt goes past
            // 5 degrees either way. eulerAngles is reported in the range 0..360, so it is taken
            // as -180..180 first.
            if (Mathf.Abs(Mathf.DeltaAngle(0, transform.rotation.eulerAngles.z)) > 5)
                direction *= -1;

            // Turns by `direction` degrees around all three axes every frame. The sign flip above
            // keeps the tilt within about 5 degrees.
            transform.Rotate(this.direction, this.direction, this.direction);
        }
    }

    // Reset callback
    public void Reset() {

        // destroyLevel must run before loadLevel because it walks the old grid using the parser's
        // current sizes and occupation array, which loadLevel replaces. Hints bought earlier are
        // reread from the save and offered again as a free replay.
        history = new List<GridHistory>();

        level_display.transform.FindChild("Number").GetComponent<Text>().text = string.Empty;

        finish.transform.GetComponent<FinishScreen>().disable();

        tutorial_screen.SetActive(false);
        
        destroyLevel();
        loadLevel();
    }

    public void Undo()
    {
        // With no recorded move there is nothing to restore, and no gold is charged.
        if (history.Count == 0)
            return;

        if (turn_running)
            return;

        int cost = 0;

        // The first undo after a move is free, because increaseTurnsElapsed sets the button free.
        // decreaseTurnsElapsed clears that state while moves remain, so consecutive undos cost
        // undo_cost.
        if (!undo_button.GetComponent<UndoButton>().isFree())
            cost = undo_cost;

        // Reloads the save so that the gold check and the deduction below work on the stored
        // balance.
        SaveLoad.Load();

        if (SaveLoad.meta.gold >= cost)
        {
            // Only the record's first block is moved back, since each record from movePiece holds
            // one block. Each passed cell gets back the material captured before it was painted.
            // decreaseTurnsElapsed removes the record.
            GridHistory stored_hist = history[history.Count - 1];
            stored_hist.blocks[0].transform.localPosition = stored_hist.positions[0];

            for (int i = 0; i < stored_hist.cells.Count; i++)
            {
                stored_hist.cells[i].GetComponent<MeshRenderer>().material = stored_hist.materials[i];
            }

            decreaseTurnsElapsed();

            SaveLoad.meta.gold -= cost;

            SaveLoad.Save();

            gold_count.GetComponent<GoldCount>().refresh();
        }
        else
        {
            // When there is not enough gold, nothing is undone and the no-coins panel is shown
            // instead.
            no_coins.gameObject.SetActive(true);
        }
    }

    public void Hint()
    {

        if (turn_running)
            return;

        // The free state is set by loadLevel when the save already holds bought hints. Those steps
        // are replayed at once at no charge, and the free state is then switched off.
        if (hint_button.GetComponent<HintButton>().isFree())
        {
            restoreHintState();
            hint_button.GetComponent<HintButton>().setFree(false);
            return;
        }

        // if there are steps remaining to display

        if (hint_count >= parser.list_solution.Count)
            return;

        SaveLoad.Load();

        if(SaveLoad.meta.gold >= hint_cost + hint_count * hint_increment)
        {
            // Set before the cube is sent moving, so that Undo, another Hint and the wobble wait.
            // It is not cleared in this method.
            turn_running = true;

            // remove the gold
            SaveLoad.meta.gold -= hint_cost + hint_count * hint_increment;

            // store the current hint
            score.int_values["H"] = hint_count + 1;
            SaveLoad.stages.info[parser.hash] = score;

            SaveLoad.Save();

            gold_count.GetComponent<GoldCount>().refresh();

            // display the hint
            list[parser.list_solution[hint_count].block_id]
                .GetComponent<DrawSquared>().MoveWithDirection(parser.list_solution[hint_count].direction);

            // The count rises only after the step has been issued, so with the defaults the price
            // shown goes from 5 to 10 after the first hint.
            hint_count++;
            hint_button.GetComponent<HintButton>().updateCostValue(hint_cost + hint_count * hint_increment);

            // disable undo button and the button
            hint_bought = true;
        }
        else
        {
            no_coins.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the first hint_count solution steps instantly through movePiece with check_only false.
    /// Each step counts as a turn through increaseTurnsElapsed, which stores its history record.
    /// hint_bought is set before each call so Undo stays disabled after every replayed step.
    /// </summary>
    private void restoreHintState()
    {
        int count = 0;
        if (hint_count > 0)
        {
            
            while(count < hint_count)
            {
                movePiece(list[parser.list_solution[count].block_id].gameObject, 
                        list[parser.list_solution[count].block_id].transform.localPosition, 
                        parser.list_solution[count].direction, false);
                
                count++;
                hint_bought = true;
                increaseTurnsElapsed();
            }
            
        }
        
    }

    /// <summary>
    /// Returns false when the stage file fails to load. In that case turn_running stays true and
    /// the buttons stay disabled, because both are reset only on the success path.
    /// </summary>
    bool loadLevel()
    {
        reset_button.GetComponent<Button>().interactable = false;
        undo_button.GetComponent<UndoButton>().enable(false);

        finish.transform.GetComponent<FinishScreen>().disable();

        tutorial_screen.SetActive(false);

        turn_running = true;

        level_display.transform.FindChild("Number").GetComponent<Text>().text
            = GameProperties.class_level + "-" + level;
        

        // Stages are read from the path "stages/<class_level>/<level>".
        if (parser.LoadFile("stages/"+GameProperties.class_level+"/"+level))
        {
            nr_turns = parser.nr_turns;

            // Reset the transform configuration
            transform.position = new Vector3(0, 0, 0);
            // Clears the wobble rotation, so the grid is built on an upright, centred parent.
            transform.rotation = new Quaternion(0, 0, 0, 1);

            list = new List<GameObject>();

            Quaternion rotation = Quaternion.identity;
            // Cubes are spawned rotated -90 degrees around x to correct the asset's orientation.
            rotation.eulerAngles = new Vector3(-90, 0, 0); // Fix for orientation

            int i = 0;
            int j = 0;

            // Offsets centre the grid on the origin. For x_size 5, horizontal_offset is 2, so row
            // i 0 sits at z 2 and row 4 at z -2.
            float horizontal_offset = (parser.x_size - 1) / 2f;
            float vertical_offset = (parser.y_size - 1) / 2f;

            grid_blocks = new GameObject[parser.x_size, parser.y_size];
            grid_sol_blocks = new GameObject[parser.x_size, parser.y_size];
            grid_blocks_occupation = new bool[parser.x_size, parser.y_size];

            for (i = 0; i < parser.x_size; i++)
                for (j = 0; j < parser.y_size; j++)
                    // Initialize blocks
                    grid_blocks_occupation[i, j] = parser.cells[i, j].is_cell;

            for (i = 0; i < parser.x_size; i++)
                for (j = 0; j < parser.y_size; j++)
                    if (parser.cells[i, j].is_cell)
                    {
                        grid_blocks_occupation[i, j] = true;

                        // In a 3 by 4 grid the offsets are 1 and 1.5, so cell (i 0, j 0) sits at x
                        // -1.5, z 1, and cell (2, 3) at x 1.5, z -1.
                        Vector3 pos = new Vector3(j - vertical_offset, 0, horizontal_offset - i);
                        // Draw the cell of the input maze
                        grid_blocks[i,j] = (GameObject)Instantiate(grid_block_asset,
                         pos, Quaternion.identity);

                        grid_blocks[i, j].transform.parent = transform;
                        grid_blocks[i, j].transform.localPosition = pos;

                        setColorBlock(grid_blocks[i, j], parser.cells[i, j].starting_color);

                        // Draw the cell of the solution
                        // The starting cell at the back
                        grid_sol_blocks[i, j] = (GameObject)Instantiate(grid_sol_block_asset,
                        pos, Quaternion.identity);

                        
                        grid_sol_blocks[i, j].transform.parent = transform;
                        grid_sol_blocks[i, j].transform.localPosition = pos;
                        setColorBlock(grid_sol_blocks[i, j], parser.cells[i, j].solution_color);
                    }
                    else
                    {
                        grid_blocks_occupation[i, j] = false;
                    }

                        
            // Only entries of type Cube become blocks, so a block_id in the solution refers to the
            // position in this filtered order.
            foreach (var grid_block in parser.list_cubes)
            {
                if (grid_block.type == GridParser.BlockType.Cube)
                {
                    // Move the cube to a top posittion at the beginning
                    Vector3 pos = new Vector3(grid_block.y - vertical_offset, 0f,
                    horizontal_offset - grid_block.x);
                    // Cubes sit half a unit above the cell plane. movePiece keeps this y when it
                    // moves them.
                    pos.y += 0.5f;
                    // Draw the squared block
                    GameObject block = (GameObject)(Instantiate(squared_block_asset,
                    pos, rotation));


                    block.transform.parent = transform;
                    block.transform.localPosition = pos;

                    setColorBlock(block, grid_block.color);

                    list.Add(block);
                }
            }

            // The tutorial panel appears only for stages whose tutorial message is not empty.
            if(parser.tutorial_message.Length > 0)
            {
                tutorial_screen.transform.FindChild("Message").GetComponent<Text>().text
            = parser.tutorial_message;
                tutorial_screen.SetActive(true);
            }

            // Loading the history status of the stage
            SaveLoad.Load();
            // On a first visit, an unlocked record is created for the stage and saved right away.
            if (!SaveLoad.stages.info.TryGetValue(parser.hash, out score))
            {
                score = new LevelScoreFieldV2();
                score.hash = parser.hash;
                score.is_unlocked = true;
                SaveLoad.stages.info[parser.hash] = score;
                SaveLoad.Save();
            }

            hint_count = 0;
            // TryGetValue sets hint_count to 0 when no "H" entry exists.
            score.int_values.TryGetValue("H", out hint_count);
            // set the hint button
            hint_button.GetComponent<HintButton>().enable(true);
            hint_button.GetComponent<HintButton>().updateCostValue(
                hint_cost + hint_increment * hint_count);
            // Free when hints have been bought before, so the next press replays them instead of
            // charging.
            hint_button.GetComponent<HintButton>().setFree(!(hint_count == 0));

           

            // score display
            best_score.transform.FindChild("Number").GetComponent<Text>().text = string.Empty;

            if (score.is_gold)
            {
                best_score.transform.FindChild("Gold").gameObject.SetActive(true);
                best_score.transform.FindChild("Silver").gameObject.SetActive(false);
                best_score.transform.FindChild("Text").GetComponent<Text>().color = GameColors.GOLDEN;
            }
            else if (score.is_done)
            {
                best_score.transform.FindChild("Gold").gameObject.SetActive(false);
                best_score.transform.FindChild("Silver").gameObject.SetActive(true);
                best_score.transform.FindChild("Text").GetComponent<Text>().color = GameColors.SILVER;
            }
            else
            {
                best_score.transform.FindChild("Gold").gameObject.SetActive(false);
                best_score.transform.FindChild("Silver").gameObject.SetActive(false);
                best_score.transform.FindChild("Number").GetComponent<Text>().text = "-";
                best_score.transform.FindChild("Number").GetComponent<Text>().color = GameColors.BRONZE;
                best_score.transform.FindChild("Text").GetComponent<Text>().color = GameColors.BRONZE;
            }

            // Uses nr_turns read above, so it must come after the parser has loaded.
            resetTurnsElapsed();

            turn_running = false;
            return true;
        }

        return false;
    }
    /// <summary>
    /// Relies on the parser sizes and the occupation array of the level being destroyed. Only
    /// occupied positions are destroyed, since only those were instantiated.
    /// </summary>
    public void destroyLevel()
    {
        history = new List<GridHistory>();

        foreach (var game_block in list)
        {
            Destroy(game_block);
        }
        for (int i = 0; i < parser.x_size; i++)
            for (int j = 0; j < parser.y_size; j++)
                if (grid_blocks_occupation[i,j])
                {
                    Destroy(grid_blocks[i, j]);
                    Destroy(grid_sol_blocks[i, j]);
                }
    }


    /// <summary>
    /// Works out where a cube slides. It copies the occupation grid, blocks every cube's cell,
    /// turns `location` into grid indices and steps in `dir` while the next cell is inside the grid
    /// and free. It returns the end position. With check_only false it also paints the passed cells
    /// and moves the block. With Direction.None the indices stay put, the input cell is returned,
    /// and `last` is left as it was.
    /// </summary>
    public Vector3 movePiece(GameObject game_block, Vector3 location, DrawSquared.Direction dir, bool check_only)
    {
        bool[,] blocks = new bool[parser.x_size, parser.y_size];

        float horizontal_offset = (parser.x_size - 1) / 2f;
        float vertical_offset = (parser.y_size - 1) / 2f;

        // BlockCopy counts bytes, and a bool array is copied here as one byte per element, so
        // Length * 1 covers the whole grid.
        Buffer.BlockCopy(grid_blocks_occupation, 0, blocks, 0, 
            grid_blocks_occupation.Length * 1);

        // Every cube blocks its own cell, including the moving one. Only neighbours are tested, so
        // its start cell being false does not stop it.
        foreach (var game_block_it in list)
        {
            int row = ((int)Math.Round(horizontal_offset - (
                game_block_it.transform.localPosition.z)));
            int col = ((int)Math.Round(game_block_it.transform.localPosition.x + (vertical_offset)));

            blocks[row, col] = false;
        }

        // Reverses the placement formula. In a 3 by 4 grid, location x -1.5, z 1 gives i = round(1
        // - 1) = 0 and j = round(-1.5 + 1.5) = 0.
        int i = ((int)Math.Round(horizontal_offset - (location.z)));
        int j = ((int)Math.Round(location.x + (vertical_offset)));

        if(dir != DrawSquared.Direction.None)
        {
            last = new GridHistory();
            last.blocks.Add(game_block);
            last.positions.Add(new Vector3(location.x, location.y, location.z));
        }

        switch (dir)
        {
            // Down increases i, toward negative z. From i 0, with rows 1 and 2 free and row 3 a
            // wall or cube, the cube stops at i 2 and two cells are recorded.
            case DrawSquared.Direction.Down:
                for (; i + 1 < parser.x_size && blocks[i + 1, j]; i++)
                {
                    // Add block position to history
                    last.cells.Add(grid_blocks[i + 1, j]);
                    // The old material is captured before any painting, which is what lets Undo
                    // restore it.
                    last.materials.Add(grid_blocks[i+1,j]
                    .GetComponent<MeshRenderer>().material);
                    
                    // changing color
                    if(!check_only)
                        grid_blocks[i + 1, j].GetComponent<MeshRenderer>().material
                        = game_block.GetComponent<MeshRenderer>().material;
                }
                break;
            case DrawSquared.Direction.Up:
                for (; i - 1 >= 0 && blocks[i - 1, j]; i--)
                {
                    last.cells.Add(grid_blocks[i - 1, j]);
                    last.materials.Add(grid_blocks[i-1, j].GetComponent<MeshRenderer>().material);

                    if(!check_only)
                        grid_blocks[i - 1, j].GetComponent<MeshRenderer>().material
                        = game_block.GetComponent<MeshRenderer>().material;

                }
                break;
            case DrawSquared.Direction.Right:
                for (; j + 1 < parser.y_size && blocks[i, j + 1]; j++)
                {
                        last.cells.Add(grid_blocks[i, j + 1]);
                        last.materials.Add(grid_blocks[i, j+1].GetComponent<MeshRenderer>().material);
                        if(!check_only)
                        grid_blocks[i, j + 1].GetComponent<MeshRenderer>().material
                        = game_block.GetComponent<MeshRenderer>().material;
                }
                break;
            case DrawSquared.Direction.Left:
                for (; j - 1 >= 0 && blocks[i, j - 1]; j--)
                {
                    last.cells.Add(grid_blocks[i, j-1]);
                    last.materials.Add(grid_blocks[i, j - 1].GetComponent<MeshRenderer>().material);
                    if(!check_only)
                        grid_blocks[i, j - 1].GetComponent<MeshRenderer>().material
                        = game_block.GetComponent<MeshRenderer>().material;
                }
                break;
        }
        // Built from the final indices, so a cube that cannot move returns its own cell's
        // position.
        Vector3 newLocation = new Vector3(j - vertical_offset, location.y, (horizontal_offset) - i);
        if (!check_only)
        {
            game_block.transform.localPosition = newLocation;
        }
        return newLocation;
    }

    /// <summary>
    /// Undefined is drawn as white. Any value not listed leaves the block's material unchanged.
    /// </summary>
    private void setColorBlock(GameObject block, GridParser.CellColor color)
    {
        switch (color)
        {
            case GridParser.CellColor.White:
            case GridParser.CellColor.Undefined:
                block.GetComponent<MeshRenderer>().material = white_material;
                break;
            case GridParser.CellColor.Red:
                block.GetComponent<MeshRenderer>().material = red_material;
                break;
            case GridParser.CellColor.Green:
                block.GetComponent<MeshRenderer>().material = green_material;
                break;
            case GridParser.CellColor.Blue:
                block.GetComponent<MeshRenderer>().material = blue_material;
                break;
            case GridParser.CellColor.Yellow:
                block.GetComponent<MeshRenderer>().material = yellow_material;
                break;
            case GridParser.CellColor.Purple:
                block.GetComponent<MeshRenderer>().material = purple_material;
                break;
        }
    }

    /// <summary>
    /// The level is won when every playable cell's material name starts with the same letter as its
    /// solution cell's. A single mismatch returns false at once.
    /// </summary>
    private bool isGameWon()
    {
        for (int i = 0; i < parser.x_size; i++)
            for(int j = 0; j < parser.y_size; j++)
                if(grid_blocks_occupation[i, j])
                    if(grid_blocks[i, j].GetComponent<MeshRenderer>().material.name.Substring(0,1)
                    !=
                    grid_sol_blocks[i, j].GetComponent<MeshRenderer>().material.name.Substring(0, 1))
                    {
                        return false;
                    }
        return true;
    }

    public void finishLevelWon()
    {
        // When win, show an advertisement
        AdvertiseInterstetial.ShowAdvertisement(true);

        // loadNext runs straight after the advertisement call, without waiting for
        // handlerAdvertisement.
        loadNext();
    }

    // Advertisement callback
    public void handlerAdvertisement(object sender, System.EventArgs args)
    {
        loadNext();
    }

    public void loadNext()
    {
        destroyLevel();

        finish.transform.GetComponent<FinishScreen>().disable();

        // Search for next exit
        if (is_next_exit)
        {
            // is_next_exit is set on a win when the level equals GameProperties.max_level, so
            // finishing the last level returns to the StageSelect scene.
            Application.LoadLevel("StageSelect");
        }
        else
            // Search for next level
        {
            level++;
            loadLevel();
        }
    }

    public void decreaseTurnsElapsed()
    {
        // Reverses the counter changes that increaseTurnsElapsed made for one move.
        turns_left_to_star++;
        turns_elapsed--;

        // Undoing a hint move (hints are the first moves, unless they still wait for a free replay)
        // gives a hint count back and lowers the price again.
        if(hint_count > turns_elapsed && !hint_button.GetComponent<HintButton>().isFree())
        {
            // For example, after two hints turns_elapsed is 2. One undo makes it 1, so hint_count
            // drops from 2 to 1 and, with the defaults, the price returns to 10.
            hint_count--;
            hint_button.GetComponent<HintButton>().updateCostValue(hint_cost + hint_count*hint_increment);
        }

        // Removes the record that Undo has just restored.
        if(history.Count > 0)
            history.RemoveAt(history.Count - 1);

        // Back at the start position, both Undo and Reset are disabled and Hint is enabled again.
        // The count is clamped so it never goes below 0.
        if (turns_elapsed <= 0)
        {
            turns_elapsed = 0;
            undo_button.GetComponent<UndoButton>().enable(false);

            reset_button.GetComponent<Button>().interactable = false;

            hint_button.GetComponent<HintButton>().enable(true);
        }
        else
        {
            // A further undo after this one costs undo_cost.
            undo_button.GetComponent<UndoButton>().setFree(false);
        }
        updateTurnsText();
    }
    public void increaseTurnsElapsed()
    {
        // The move ends: the cells it passed take the block's material, while the history record
        // keeps their old materials for Undo.
        foreach (var cell in last.cells)
            cell.GetComponent<MeshRenderer>().material = last.blocks[0].GetComponent<MeshRenderer>().material;

        // Counters change before the button states and the win check, since both of those read
        // them.
        turns_left_to_star--;
        turns_elapsed++;
        // Undo right after a move is free.
        undo_button.GetComponent<UndoButton>().setFree(true);
        reset_button.GetComponent<Button>().interactable = true;

        // A copy goes into history with its own lists, but it refers to the same cell objects and
        // materials.
        history.Add(new GridHistory(last)); 

        // if hint was bought, undo will continue to be freezed
        if (hint_bought)
        {
            // After a hint move Undo stays off, so a bought step cannot be undone right away.
            undo_button.GetComponent<UndoButton>().enable(false);
            hint_bought = false;
        }
        else
        {
            // A regular move turns Hint off until the turn count is back to 0, because the
            // solution steps assume the starting position.
            hint_button.GetComponent<HintButton>().enable(false);

            undo_button.GetComponent<UndoButton>().enable(true);
        }
        updateTurnsText();

        if (isGameWon())
        {
            Debug.Log("Score " + score.highscore);
            // Store the history
            if (score.highscore == -1 || !score.is_done 
                || turns_elapsed < score.highscore
                || (!score.is_gold && turns_left_to_star >= 0))
            {
                // can store, in case its better than before

                score.highscore = turns_elapsed;
                // Saved when the stage had no record, was not yet done, was solved in fewer turns,
                // or gold is reached now for the first time.
                score.is_done = true;
                SaveLoad.stages.info[this.parser.hash] = score;
                SaveLoad.Save();
            }


            // The board is cleared at once, and the finish screen below offers the next level.
            destroyLevel();

            reset_button.GetComponent<Button>().interactable = false;
            undo_button.GetComponent<UndoButton>().enable(false);
            hint_button.GetComponent<HintButton>().enable(false);


            // if next level is last level, the next button exits
            is_next_exit = level == GameProperties.max_level;

            // Gold rating: the move count stayed within nr_turns. Gold is paid only the first
            // time, so a repeat gold win passes 0 to the finish screen.
            if (turns_left_to_star >= 0)
            {
                int gold = 0;
                // the level is successfully within the bounds of moves, and was not previously done
                // award gold
                if (!score.is_gold)
                {
                    score.is_gold = true;
                    gold = SaveLoad.meta.bool_values.ContainsKey("IAP_TEST")
                        ? 2 * win_gold : win_gold;
                    SaveLoad.meta.gold += gold;

                    SaveLoad.stages.info[this.parser.hash] = score;
                    SaveLoad.Save();
                }

                finish.transform.GetComponent<FinishScreen>().enableGold(is_next_exit, gold);

                // score display
                best_score.transform.FindChild("Number").GetComponent<Text>().text = string.Empty;
                best_score.transform.FindChild("Gold").gameObject.SetActive(true);
                best_score.transform.FindChild("Silver").gameObject.SetActive(false);
                best_score.transform.FindChild("Text").GetComponent<Text>().color = GameColors.GOLDEN;
            }
            else
            {
                // Silver rating: the turn count passed here is negative and shows how far past the
                // gold limit the player went.
                finish.transform.GetComponent<FinishScreen>().enableSilver(is_next_exit, turns_left_to_star);
                // score display
                best_score.transform.FindChild("Number").GetComponent<Text>().text = string.Empty;
                best_score.transform.FindChild("Gold").gameObject.SetActive(false);
                best_score.transform.FindChild("Silver").gameObject.SetActive(true);
                best_score.transform.FindChild("Text").GetComponent<Text>().color = GameColors.SILVER;
            }
        }
        else if ((nr_turns + parser.tolerance) - (turns_elapsed) <= 0)
        {
            // A non-winning move that uses up the remaining turns ends the level. For example,
            // with nr_turns 6 and tolerance 2, the 8th move that does not win brings game over.
            destroyLevel();

            reset_button.GetComponent<Button>().interactable = false;
            undo_button.GetComponent<UndoButton>().enable(false);
            hint_button.GetComponent<HintButton>().enable(false);

            finish.transform.GetComponent<FinishScreen>().enableGameOver();
        }
    }
    /// <summary>
    /// Sets the counters for a fresh board. hint_count is left as it is, so the price reflects
    /// hints already bought.
    /// </summary>
    public void resetTurnsElapsed()
    {
        turns_elapsed = 0;

        turns_left_to_star = nr_turns;
        
        hint_button.GetComponent<HintButton>().updateCostValue(hint_cost + hint_increment * hint_count);

        undo_button.GetComponent<UndoButton>().enable(false);

        reset_button.GetComponent<Button>().interactable = false;

        hint_button.GetComponent<HintButton>().enable(true);


        updateTurnsText();
    }

    public void updateTurnsText()
    {
        // Shows the turns left before game over, which is nr_turns + tolerance - turns_elapsed.
        turns_elapsed_value.text = string.Empty + ((nr_turns + parser.tolerance) - (turns_elapsed));
        // While gold is still reachable, the gold counter is shown. Once it turns negative, the
        // panel switches to a silver "Try next time" state.
        if (turns_left_to_star >= 0)
        {
            turns_to_star.transform.FindChild("Number").GetComponent<Text>().text = string.Empty + turns_left_to_star;
            turns_to_star.transform.FindChild("Text").GetComponent<Text>().text = "Turns to";
            turns_to_star.transform.FindChild("Number").GetComponent<Text>().color = GameColors.GOLDEN;
            turns_to_star.transform.FindChild("Text").GetComponent<Text>().color = GameColors.GOLDEN;
            turns_to_star.transform.FindChild("Gold").gameObject.SetActive(true);
        }
        else
        {
            turns_to_star.transform.FindChild("Number").GetComponent<Text>().text = "-";
            turns_to_star.transform.FindChild("Text").GetComponent<Text>().text = "Try next\ntime";
            turns_to_star.transform.FindChild("Number").GetComponent<Text>().color = GameColors.SILVER;
            turns_to_star.transform.FindChild("Text").GetComponent<Text>().color = GameColors.SILVER;
            turns_to_star.transform.FindChild("Gold").gameObject.SetActive(false);
        }
    }

	

	
}

/// <summary>
/// Static level settings that GameController reads when it starts and when it loads levels. The
/// object carrying this component is kept alive across scene loads.
/// </summary>
public class GameProperties : MonoBehaviour
{

    public static int class_level = 1;
    public static int min_level;
    /// <summary>
    /// loadNext returns to stage selection after the level with this number is won.
    /// </summary>
    public static int max_level = 9;
    public static int last_class = -1;

    void Awake()
    {
        // Keeps this object when a new scene loads, such as the switch to StageSelect.
        DontDestroyOnLoad(this);
    }
}

// A datatype for history saving
public class GridHistory
{

    public List<Vector3> positions;
    public List<Material> materials;
    public List<GameObject> cells;
    public List<GameObject> blocks;

    public GridHistory()
    {
        positions = new List<Vector3>();
        blocks = new List<GameObject>();
        cells = new List<GameObject>();
        materials = new List<Material>();
    }

    /// <summary>
    /// Creates new lists with the same contents. The GameObjects and Materials inside are the same
    /// instances.
    /// </summary>
    public GridHistory(GridHistory hist)
    {
        positions = new List<Vector3>(hist.positions);
        blocks = new List<GameObject>(hist.blocks);
        materials = new List<Material>(hist.materials);
        cells = new List<GameObject>(hist.cells);
    }

}
